/*
 * Turns a mouse or single-touch drag into one of four moves and hands it to other scripts, and
 * also offers key-press checks for desktop play. Update runs a three-state machine. A press
 * records the start point, and each later frame samples the current pointer and asks
 * swipeDirection to classify the offset. Once a direction is found, the state resets so that one
 * drag yields one move. The result waits in sSwipeDirection until getSwipeDirection reads and
 * clears it, and Start registers this instance with GameDataManager.
 */
using UnityEngine;

public class SwipeControllerCS : MonoBehaviour
{
    public enum SwipeDirection  {Null = 0, Duck = 1, Jump = 2, Right = 3, Left = 4 };

    //! internally used constants
    private const float fSensitivity = 30.0f;

    //! swipe state variable
    SwipeDirection sSwipeDirection;
    float fInitialX;
    float fInitialY;
    float fFinalX;
    float fFinalY;
    int iTouchStateFlag; //!< 0:pre-swipe, 1:swiping, 2:post-swipe

    //! delta variables used in direction determination
    float inputX;
    float inputY;
    float slope;
    float fDistance;    //distance between start and end point of the swipe


    void Start()
    {
        //! initialize variables
        fInitialX       = 0.0f;
        fInitialY       = 0.0f;
        fFinalX         = 0.0f;
        fFinalY         = 0.0f;
        inputX          = 0.0f;
        inputY          = 0.0f;
        iTouchStateFlag = 0;
        sSwipeDirection = SwipeDirection.Null;

        GameDataManager.Instance.hSwipeControllerCS = this;
    }


    void Update()
    {     
        //! check if user starts a swipe
        if( iTouchStateFlag == 0 && Input.GetMouseButtonDown(0))
        {
            fInitialX   = Input.mousePosition.x;
            fInitialY   = Input.mousePosition.y;
            sSwipeDirection = SwipeDirection.Null;
            // Moving to state 1 lets the block below start sampling in this same frame.
            iTouchStateFlag = 1;
        }

        //! swipe is being continued to evaluate swipe direction
        if( iTouchStateFlag == 1)
        {
            fFinalX = Input.mousePosition.x;
            fFinalY = Input.mousePosition.y;
            sSwipeDirection = swipeDirection();

            //! if swipe direction is determined successfully
            if( sSwipeDirection != SwipeDirection.Null)
            {
                // State 2 is cleared by the reset below in this same frame, so later frames of the
                // same drag stay in state 0 and give no second move until the button is pressed
                // again.
                iTouchStateFlag = 2;
            }
        }

        //! reset when swipe ends
        if( Input.GetMouseButtonUp(0) || iTouchStateFlag == 2)
        {
            // Releasing before the distance threshold is reached also lands here, which drops the
            // drag with sSwipeDirection still Null.
            iTouchStateFlag = 0;
        }
    }


    //! function to determine swipe direction using slope
    SwipeDirection swipeDirection()
    {
        inputX = fFinalX - fInitialX;
        inputY = fFinalY - fInitialY;
        // When inputX is zero the float division gives positive or negative infinity, and the
        // comparisons below still sort that into Jump or Duck; the zero-by-zero case never gets
        // past the distance check.
        slope = inputY / inputX;
        fDistance = Mathf.Sqrt( Mathf.Pow( fFinalY - fInitialY, 2) + Mathf.Pow( fFinalX - fInitialX, 2));

        //! if not far enough for a swipe, return with invalid action
        if( fDistance <= (Screen.width / fSensitivity))
        {
            return SwipeDirection.Null;
        }

        //! jump
        else if( inputX >= 0.0f && inputY > 0.0f && slope > 1.0f)
        {
            return SwipeDirection.Jump;
        }
        else if( inputX <= 0.0f && inputY > 0.0f && slope < -1.0f)
        {
            return SwipeDirection.Jump;
        }

        //! right
        else if( inputX > 0.0f && inputY >= 0.0f && slope < 1.0f && slope >= 0.0f)
        {
            return SwipeDirection.Right;
        }
        else if( inputX > 0.0f && inputY <= 0.0f && slope > -1.0f && slope <= 0.0f)
        {
            return SwipeDirection.Right;
        }

        //! left
        else if( inputX < 0.0f && inputY >= 0.0f && slope > -1.0f && slope <= 0.0f)
        {
            return SwipeDirection.Left;
        }
        else if( inputX < 0.0f && inputY <= 0.0f && slope >= 0.0f && slope < 1.0f)
        {
            return SwipeDirection.Left;
        }

        //! duck
        else if( inputX >= 0.0f && inputY < 0.0f && slope < -1.0f)
        {
            return SwipeDirection.Duck;
        }
        else if( inputX <= 0.0f && inputY < 0.0f && slope > 1.0f)
        {
            return SwipeDirection.Duck;
        }

        //! invalid swipe
        return SwipeDirection.Null;
    }


    //! function to access to the swipe action
    public SwipeDirection getSwipeDirection()
    {
        // Reading consumes the move: it is cleared so that each swipe is handed out once, and a
        // second caller in the same frame gets Null.
        if( sSwipeDirection != SwipeDirection.Null)
        {
            SwipeDirection buffer = sSwipeDirection;
            sSwipeDirection = SwipeDirection.Null;
            return buffer;
        }

        else
        {
            return SwipeDirection.Null;
        }
    }

    //For PC
    public bool getJump()
    {
          return Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow);
    }
    
    public bool getDuck()
    {
          return Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.DownArrow);
    }
    
    public bool getLeft()
    {
          return Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.LeftArrow);
    }
    
    public bool getRight()
    {
          return Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.RightArrow);
    }
    
    public bool getSpeedUp()
    {
         return Input.GetKeyDown(KeyCode.K);
    }    
    
    public bool getSlowDown()
    {
         return Input.GetKeyDown(KeyCode.L);
    }    
}
