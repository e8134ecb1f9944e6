/*
 * Each frame redraws the yarn as a two-point line from the pivot's position to the pin's position.
 */
using UnityEngine;

public class yarnDrawLine : MonoBehaviour
{
    [SerializeField] private LineRenderer line;
    [SerializeField] private Transform pin;
    [SerializeField] private Transform pivot;

    // Update is called once per frame
    public void Update()
    {
        line.SetPosition(0,pivot.position);
        line.SetPosition(1,pin.position);
    }
}
