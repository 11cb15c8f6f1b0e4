// Stand-in for the Unity engine's animation, sound, particles, sprites, cameras, timelines,
// splines, tilemaps, text, UI and input: plain holders that keep what the scripts set, so that a
// run can read it back. It is not the engine.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetInteger(string name, int value) => parameters[name] = value;
        // A trigger stays set: no animation here consumes it.
        public void SetTrigger(string name) => parameters[name] = true;
        public bool GetBool(string name) => Get<bool>(name);
        public float GetFloat(string name) => Get<float>(name);
        public int GetInteger(string name) => Get<int>(name);

        T Get<T>(string name) => parameters.TryGetValue(name, out object value) ? (T)value : default;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
    }

    public class SpriteRenderer : Component
    {
        public Color color { get; set; } = Color.white;
        public bool enabled { get; set; } = true;
    }

    public class Camera : Behaviour
    {
        // The active camera on an object tagged MainCamera.
        public static Camera main => Engine.objects.Where(o => o.activeInHierarchy && o.tag == "MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }
}

namespace UnityEngine.Playables
{
    public enum PlayState { Paused, Playing }

    public class PlayableDirector : Behaviour
    {
        public PlayState state { get; private set; }

        /// <summary>
        /// Raised by Play: the host's part stands for the timeline's content through it.
        /// </summary>
        public event Action<PlayableDirector> played;

        public void Play()
        {
            state = PlayState.Playing;
            played?.Invoke(this);
        }
    }
}

namespace UnityEngine.Splines
{
    public class SplineAnimate : Behaviour
    {
        public float ElapsedTime { get; set; }
        public float NormalizedTime { get; set; }
        public float StartOffset { get; set; }
    }
}

namespace UnityEngine.Tilemaps
{
    public class TileBase : Object { }

    public class Tile : TileBase { }

    public class Tilemap : Component
    {
        readonly Dictionary<Vector3Int, TileBase> tiles = new Dictionary<Vector3Int, TileBase>();

        public void SetTile(Vector3Int position, TileBase tile)
        {
            if (tile == null) tiles.Remove(position);
            else tiles[position] = tile;
        }

        // The bounds of the cells that hold a tile.
        public BoundsInt cellBounds
        {
            get
            {
                if (tiles.Count == 0) return new BoundsInt();
                var min = new Vector3Int(tiles.Keys.Min(p => p.x), tiles.Keys.Min(p => p.y), tiles.Keys.Min(p => p.z));
                var max = new Vector3Int(tiles.Keys.Max(p => p.x), tiles.Keys.Max(p => p.y), tiles.Keys.Max(p => p.z));
                return new BoundsInt(min, new Vector3Int(max.x - min.x + 1, max.y - min.y + 1, max.z - min.z + 1));
            }
        }

        // x runs fastest, then y, then z; an empty cell gives null.
        public TileBase[] GetTilesBlock(BoundsInt bounds)
        {
            var block = new List<TileBase>();
            Vector3Int at = bounds.position, size = bounds.size;
            for (int z = at.z; z < at.z + size.z; z++)
                for (int y = at.y; y < at.y + size.y; y++)
                    for (int x = at.x; x < at.x + size.x; x++)
                        block.Add(tiles.GetValueOrDefault(new Vector3Int(x, y, z)));
            return block.ToArray();
        }
    }
}

namespace TMPro
{
    public class TMP_Text : Behaviour
    {
        public string text { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class TextMeshProUGUI : TMP_Text { }
}

namespace UnityEngine.UI
{
    public class Slider : Behaviour
    {
        public float value { get; set; }
    }

    public class Image : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Button : Behaviour
    {
        public bool interactable { get; set; } = true;
    }
}

namespace UnityEngine.InputSystem
{
    /// <summary>
    /// The host hands in the value that Get returns.
    /// </summary>
    public class InputValue
    {
        readonly object value;

        public InputValue(object value = null) => this.value = value;

        public T Get<T>() where T : struct => value is T found ? found : default;
    }

    public class InputAction { }
}
