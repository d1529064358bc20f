/*
 * Aims and fires the ball before play starts. Each physics step reads the pointer or first touch
 * and turns it into a launch direction relative to the ball's screen position. It then casts a 2D
 * ray from the ball along that direction and moves the end of an animated line to the hit point.
 * Releasing the press sets tap. Later steps then give the ball's Rigidbody2D a velocity along that
 * direction and, a tenth of a second later, mark the paddle as started, which ends aiming. A touch
 * that begins on a UI object tagged Button blocks aiming and firing for half a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine.UI;
using UnityEngine.Assertions;
using UnityEngine.EventSystems;

public class LaunchManager : MonoBehaviour {

    GameObject ball;
    /// <summary>
    /// While false, the next FixedUpdate looks up the ball again and recomputes its screen-space
    /// band.
    /// </summary>
    public bool ballFound;
    /// <summary>
    /// Selects touch input over mouse input in FixedUpdate, LaunchDirection and
    /// IsPointerOverUIObject; Start sets it to true.
    /// </summary>
    bool isGameOnTouch;

    /// <summary>
    /// Set by LaunchDirection when a press is released; while it is true and the paddle has not
    /// started, FixedUpdate launches the ball.
    /// </summary>
    public bool tap;


    [Header("Set in Inspector")]
    public Camera camera;


    Vector3 initialEndPoint;
    Vector3 ballPositionForLaunch;
    Vector3 launchDirection;

    Paddle paddle;

    Vector3 endPoint;
    public LineRenderer lineRenderer;
    RaycastHit2D ray;
    public LayerMask hitLayers = 0;

    /// <summary>
    /// Screen-space y band around the ball; a pointer between these limits leaves launchDirection
    /// as it was.
    /// </summary>
    float maxYLimit;
    float minYLimit;
    /// <summary>
    /// False for half a second after a touch begins on a Button-tagged UI object; while false,
    /// IsPointerOverUIObject returns true, so aiming and launching pause.
    /// </summary>
    bool clickOnButtonEnded = true;

    /// <summary>
    /// True while a press is held; its change back to false on release is what turns tap on.
    /// </summary>
    bool firstTouch;

    LevelManager levelManager;

    // Use this for initialization
    void Start () {
        levelManager = FindObjectOfType<LevelManager>();
        lineRenderer = GetComponent<LineRenderer>();
        lineRenderer.enabled = false;
        paddle = FindObjectOfType<Paddle>();
        initialEndPoint = new Vector3(0, 100, 0);
        // Until the first press, LaunchDirection returns this screen point of the world position
        // (0, 100, 0).
        endPoint = camera.WorldToScreenPoint(initialEndPoint);
        
        lineRenderer.SetPosition(0, new Vector3( 0, -4.5f, 0));
        lineRenderer.SetPosition(1, new Vector3 (0, 10, 0));
        lineRenderer.enabled = true;
        lineRenderer.startWidth = 0.45f;
        lineRenderer.endWidth = .45f;
        lineRenderer.material.SetTextureScale("_MainTex", new Vector2(2.5f, 1));
        // Scrolls the line's texture every frame for as long as this component runs.
        StartCoroutine("AnimateLineRenderer");





        isGameOnTouch = true;
    }

    void FixedUpdate () {

        if (!levelManager.levelFinished)
        {
            if (!ballFound)
            {
                ball = GameObject.FindGameObjectWithTag("Ball");
                ballPositionForLaunch = camera.WorldToScreenPoint(ball.transform.position);
                // The band's half-height is half the ball's screen y divided by 5.8666; for a ball
                // at screen y 200 that is about 17.04, so the band runs from about 182.96 to
                // 217.04.
                maxYLimit = ballPositionForLaunch.y + (float)(0.5 * ballPositionForLaunch.y / 5.8666);
                minYLimit = ballPositionForLaunch.y - (float)(0.5 * ballPositionForLaunch.y / 5.8666);
                ballFound = true;
            }
            else
            {
                if (!isGameOnTouch)
                {
                    if (!tap)
                    {
                        if (!IsPointerOverUIObject())
                        {
                            Vector3 direction = LaunchDirection();

                            // Above the band the aim points from the ball toward the pointer;
                            // below it the offset is reversed, so dragging down below the ball
                            // aims upward.
                            if (direction.y > maxYLimit)
                            {
                                launchDirection = new Vector3(direction.x, direction.y, 0) - ballPositionForLaunch;
                                RayManager(launchDirection);
                                lineRenderer.SetPosition(1, ray.point);
                            }
                            else if (direction.y < minYLimit)
                            {
                                launchDirection = ballPositionForLaunch - new Vector3(direction.x, direction.y, 0);
                                RayManager(launchDirection);
                                lineRenderer.SetPosition(1, ray.point);

                            }
                        }
                    }
                    else if (tap)
                    {
                        if (!paddle.started)
                        {
                            if (!IsPointerOverUIObject())
                            {
                                // Normalizing leaves the speed to paddle.globalBallVelocity alone;
                                // if the pointer never left the band, launchDirection is still
                                // zero, and so is the velocity.
                                ball.GetComponent<Rigidbody2D>().velocity = launchDirection.normalized * paddle.globalBallVelocity;
                                // Until PaddleStarted runs, each step with tap still set repeats
                                // this assignment.
                                Invoke("PaddleStarted", .1f);
                                lineRenderer.enabled = false;
                            }
                        }
                    }
                }
                else
                {
                    if (!tap)
                    {
                        if (!IsPointerOverUIObject())
                        {
                            Vector3 direction = LaunchDirection();
                            if (direction.y > maxYLimit)
                            {
                                launchDirection = new Vector3(direction.x, direction.y, 0) - ballPositionForLaunch;
                                RayManager(launchDirection);
                                lineRenderer.SetPosition(1, ray.point);

                            }
                            else if (direction.y < minYLimit)
                            {
                                launchDirection = ballPositionForLaunch - new Vector3(direction.x, direction.y, 0);
                                RayManager(launchDirection);
                                lineRenderer.SetPosition(1, ray.point);

                            }
                        }
                    }
                    // This is not an else branch, so the same step in which LaunchDirection sets
                    // tap also launches the ball.
                    if (tap)
                    {
                        if (!paddle.started)
                        {
                            if (!IsPointerOverUIObject())
                            {

                                ball.GetComponent<Rigidbody2D>().velocity = launchDirection.normalized * paddle.globalBallVelocity;
                                Invoke("PaddleStarted", .1f);
                                lineRenderer.enabled = false;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns true only while input is blocked after a press that began on a button; being over
    /// other UI does not by itself return true.
    /// </summary>
    bool IsPointerOverUIObject()
    {
        PointerEventData eventData = new PointerEventData(EventSystem.current);
        eventData.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventData, results);


        if (!isGameOnTouch)
        {
            // In mouse mode, holding the button clears the block, so only the touch branch below
            // sets it.
            if (Input.GetMouseButton(0))
            {
                clickOnButtonEnded = true;
            }
            if (!clickOnButtonEnded)
            {
                return true;
            }
        }

        if (Input.touches.Length > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                clickOnButtonEnded = true;
                if (results.Count > 0)
                {
                    // Only the topmost raycast result is checked, and only the Button tag blocks
                    // input.
                    if (results[0].gameObject.tag == "Button")
                    {
                        clickOnButtonEnded = false;
                        Invoke("ResetclickOnButtonEnded", 0.5f);
                    }
                }
            }
            if (!clickOnButtonEnded)
            {
                return true;
            }
        }
        return false;
    }

    void ResetclickOnButtonEnded()
    {
        clickOnButtonEnded = true;
    }
    float offsetX = 0;


    /// <summary>
    /// Moves the texture offset by -0.1 each frame and wraps it back to 0 once it passes -1, so the
    /// line's pattern scrolls continuously.
    /// </summary>
    IEnumerator AnimateLineRenderer()
    {
        while (true)
        {
            lineRenderer.material.SetTextureOffset("_MainTex", new Vector2(offsetX, 0));
            offsetX -= .1f;
            if (offsetX < -1f)
            {
                offsetX = 0;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Returns the last pressed position in screen space. On the first step without a press it
    /// keeps the last held position and sets tap once, because firstTouch is cleared in that same
    /// step.
    /// </summary>
    Vector3 LaunchDirection() {

        if (!isGameOnTouch)
        {
            if (Input.GetMouseButton(0))
            {
                endPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
                firstTouch = true;
            }
            else if(firstTouch)
            {
                tap = true;
                firstTouch = false;
            }
        }
        else
        {
            if (Input.touches.Length > 0)
            {
                Touch touch = Input.GetTouch(0);
                endPoint = new Vector3(touch.position.x, touch.position.y, 0);
                firstTouch = true;
            }
            else if (firstTouch)
            {
                tap = true;
                firstTouch = false;
            }
        }
        return endPoint;

    }



    /// <summary>
    /// The argument is a screen-space offset used only as a direction from the ball's world
    /// position; the hit is stored in ray for FixedUpdate to read.
    /// </summary>
    public void RayManager(Vector3 endPoint)
    {
        Vector2 ballPosition = new Vector2(ball.transform.position.x, ball.transform.position.y);
        Vector2 direction = new Vector2(endPoint.x, endPoint.y);
        ray = Physics2D.Raycast(ballPosition, direction, Mathf.Infinity, hitLayers);
    }

    public void DrawLineRenderer(Vector3 endPoint)
    {
    }

    /// <summary>
    /// Invoked 0.1 s after launching; once paddle.started is true, FixedUpdate stops assigning the
    /// ball's velocity.
    /// </summary>
    void PaddleStarted()
    {
        paddle.started = true;
    }
}
