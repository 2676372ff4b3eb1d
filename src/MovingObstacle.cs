/*
 * Obstacle that starts moving along local x once the player is within 300 units and stops when it
 * is gone. The inspector direction picks the sign: Back moves toward -x and Forward toward +x.
 * Speed rises by fCurrentAccleration scaled by the frame time each Update until it reaches
 * MoveSpeed.
 */
using UnityEngine;

public class MovingObstacle : BaseObstacle
{
    public enum MoveDirection
    {
        Back,
        Forward
    }

    public MoveDirection direction;
    public float MoveSpeed = 100;
    private float fCurrentSpeed;
    private float fCurrentAccleration = 100;
    private float fMoveDirc = 1;
    private bool startMoving;
    private InGameScriptCS hInGameScriptCS;
    private ControllerScriptCS hControllerScriptCS;


    // Use this for initialization
    void Start()
    {
        Initialize();
    }

    // Update is called once per frame
    void Update()
    {
        if (!hInGameScriptCS.isGameRun())
            return;
        if (startMoving)
        {
            if (fCurrentSpeed < MoveSpeed)
            {
                // The speed reaches the default 100 after about one second of frames; the check is
                // done before adding, so it can go one step over.
                fCurrentSpeed += fCurrentAccleration * Time.deltaTime;
            }
            transform.Translate(fMoveDirc * Time.deltaTime * fCurrentSpeed, 0, 0);
        }

        this.SetTargetState();
    }

    public override void Register()
    {
        base.Register();
        startMoving = false;
    }

    public override void Initialize()
    {
        base.Initialize();
        startMoving = false;
        fCatchDistance = 90000;
        if (direction == MoveDirection.Back)
        {
            // Direction is fixed once in Initialize, so changing direction afterwards has no
            // effect on a live object.
            fMoveDirc = -1;
        }
        else
        {
            fMoveDirc = 1;
        }
        hInGameScriptCS = GameDataManager.Instance.hInGameScriptCS;
        hControllerScriptCS = GameDataManager.Instance.hControllerScriptCS;
    }

    public override void TargetComing()
    {
        base.TargetComing();
        startMoving = true;
    }

    public override void TargetGone()
    {
        base.TargetGone();
        startMoving = false;
    }
}
