/*
 * Each physics step sets x to the main camera's x times paralaxSpeed, so 0.1 moves a tenth as far.
 */
using UnityEngine;

public class Paralax : MonoBehaviour
{ 
    [SerializeField] private float paralaxSpeed = 0.1f;//Rychlost paraqlax pozadí
    [SerializeField] private float paralaxLayer;

    private void FixedUpdate()
    {
        transform.position = new Vector3(Camera.main.transform.position.x * paralaxSpeed ,transform.position.y, transform.position.z);
    }
}
