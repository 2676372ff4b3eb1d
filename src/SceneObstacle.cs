using UnityEngine;

public class SceneObstacle : BaseObstacle
{
    void Start()
    {
        base.Initialize();
    }
}
