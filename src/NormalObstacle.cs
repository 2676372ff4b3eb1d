/*
 * Stationary obstacle that runs the base approach, pass and recycle tracking every frame.
 */
using UnityEngine;

public class NormalObstacle : BaseObstacle
{
    // Use this for initialization
    void Start()
    {
        Initialize();
    }

    // Update is called once per frame
    void Update()
    {
        this.SetTargetState();
    }
}
