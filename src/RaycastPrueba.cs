/*
 * Moves a test ball that finds its own collisions instead of using physics contacts. Awake
 * launches it at speed velocidad. Each FixedUpdate measures the step since the previous one and
 * circle-casts 0.2 wide and 0.4 ahead along it. On a hit it replaces the velocity with a
 * randomised bounce of the same speed and forwards trigger messages to bricks, the lose collider
 * or a magnetic field. Play freezes through Time.timeScale 0 when a step is too long or the ball
 * leaves a fixed box.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class RaycastPrueba : MonoBehaviour
{
    public GameObject objectCollisioned;
    public LayerMask hitLayers;
    public string MessageName = "OnTriggerEnter2D";
    /// <summary>
    /// Position at the end of the previous FixedUpdate; subtracting it from the current position
    /// gives the movement every cast uses.
    /// </summary>
    private Vector2 previousPosition;
    private Rigidbody2D myRigidbody;
    private Collider2D myCollider;
    /// <summary>
    /// When set, breakable bricks still get the hit message but cause no bounce.
    /// </summary>
    public bool Fireball;
    private Paddle padd;
    public TrailRenderer trail;
    public int velocidad;
    /// <summary>
    /// Records which bounce rule ran last: 1 side face, 2 top or bottom face, 3 and 4 probe checks,
    /// 5 centre fallback.
    /// </summary>
    int dondeChoca;

    void Awake()
    {
        myRigidbody = this.GetComponent<Rigidbody2D>();
        myCollider = this.GetComponents<Collider2D>().FirstOrDefault();
        previousPosition = myRigidbody.transform.position;
        padd = FindObjectOfType<Paddle>();
        trail.enabled = false;
       
       // Direction (-10, -1) normalised sends the ball almost straight left at velocidad units per
       // second.
       this.GetComponent<Rigidbody2D>().velocity = new Vector2(-10,-1).normalized * velocidad;
    }

    void FixedUpdate()
    {
        Vector2 pos = this.transform.position;
        Vector2 movementVector = pos - previousPosition;

        float movementMagnitude = movementVector.magnitude;

        // A step of 0.4 or more matches the cast length, so it could pass a collider unchecked;
        // play freezes instead.
        if (movementMagnitude >= 0.4f)
        {
            Time.timeScale = 0f;         
        }
       
         //"seead de ball en X posiva y negativa
        float ballSpeedX = Mathf.Sign(movementVector.x) * 1;
        //velocidad de ball en y
        float ballSpeedY = Mathf.Sign(movementVector.y) * 1;

        //Determino a que velocidad es.
        float velocidadX = this.GetComponent<Rigidbody2D>().velocity.x;
        float velocidadY = this.GetComponent<Rigidbody2D>().velocity.y;

        RaycastHit2D hit =Physics2D.CircleCast(pos,0.2f,movementVector, 0.4f, hitLayers);//bolita

        // Two rays 0.25 above and below the centre probe 0.5 units in the horizontal direction of
        // travel; Mathf.Sign gives 1 for zero. Both hitting means a flat face on that side.
        RaycastHit2D hitX1 = Physics2D.Raycast(pos + new Vector2(0, 0.25f), new Vector2(ballSpeedX, 0), 0.5f, hitLayers);
        RaycastHit2D hitX2 = Physics2D.Raycast(pos + new Vector2(0,-0.25f), new Vector2(ballSpeedX, 0), 0.5f, hitLayers);

        RaycastHit2D hitY1 = Physics2D.Raycast(pos + new Vector2(0.25f, 0), new Vector2(0, ballSpeedY), 0.5f, hitLayers);
        RaycastHit2D hitY2 = Physics2D.Raycast(pos + new Vector2(-0.25f, 0), new Vector2(0, ballSpeedY), 0.5f, hitLayers);

        Debug.DrawRay(pos +new Vector2(0,0.25f), new Vector2(ballSpeedX, 0), Color.red,0.1f);
        Debug.DrawRay(pos + new Vector2(0, -0.25f), new Vector2(ballSpeedX, 0), Color.yellow,0.1f);

        if (hit.collider != null)
        {
            GetComponent<AudioSource>().Play();
            //aplico los rebotes
            float actualXVelocity = this.GetComponent<Rigidbody2D>().velocity.x;
            float actualYVelocity = this.GetComponent<Rigidbody2D>().velocity.y;

            //valor para darle direccion a la bolita (No es necesario normalizarlo porque lo hago mas abajo)
            float ballXFactor = Random.Range(0.0f, 3f);
            // Adds 0 to 3 to the size of each component before normalising, so speed stays at
            // velocidad but the angle varies. At speed 5, velocity (3, 4) off the right wall with
            // factors 1 and 0 becomes (-4, 4), about (-3.54, 3.54).
            float ballYFactor = Random.Range(0.0f, 3f);


            objectCollisioned = hit.collider.gameObject;
            string objectName = objectCollisioned.name;
            Vector2 reflexNormal = hit.normal;
            Vector2 positionHit = hit.point;


            //Si no es el PowerUp de FireBall llamo a la funcion
            if (!Fireball || hit.collider.tag != "Breakable")
            {
                //si colisiona con la pared de la derecha
                if (hit.collider.name == "Right Wall")
                {
                    // Walls are recognised by object name, and the new X always points away from
                    // the wall whatever the incoming sign.
                    this.GetComponent<Rigidbody2D>().velocity = new Vector2(-(Mathf.Abs(actualXVelocity) + ballXFactor),
                        actualYVelocity + (Mathf.Sign(actualYVelocity) * ballYFactor)).normalized * velocidad;
                }
                //si colisiona con la pared de izquierda
                else if (hit.collider.name == "Left Wall")
                {
                    this.GetComponent<Rigidbody2D>().velocity = new Vector2(Mathf.Abs(actualXVelocity) + ballXFactor,
                        actualYVelocity + (Mathf.Sign(actualYVelocity) * ballYFactor)).normalized * velocidad;
                }
                //si choco con el costado de un ladrillo
                else if (reflexNormal == new Vector2(1, 0) || reflexNormal == new Vector2(-1, 0))
                {
                    // Vector2 == tolerates only tiny float error, so this needs an axis-aligned
                    // normal such as a flat brick side; X reverses and grows while Y keeps its
                    // sign.
                    this.GetComponent<Rigidbody2D>().velocity = new Vector2(-actualXVelocity - (Mathf.Sign(actualXVelocity) * ballXFactor), actualYVelocity + (Mathf.Sign(actualYVelocity) * ballYFactor)).normalized * velocidad;
                    dondeChoca = 1;

                }

                //si choco con arriba o abajo de un ladrillo
                else if (reflexNormal == new Vector2(0, 1) || reflexNormal == new Vector2(0, -1))
                {
                    this.GetComponent<Rigidbody2D>().velocity = new Vector2(actualXVelocity + (Mathf.Sign(actualXVelocity) * ballXFactor), -actualYVelocity - (Mathf.Sign(actualYVelocity) * ballYFactor)).normalized * velocidad;
                    dondeChoca = 2;

                }
                //SI CHOCA CON UNA ESQUINA
                else if (hitX1.collider != null && hitX2.collider != null)
                {
                    //Solo hacemos que rebote en X negativa
                    this.GetComponent<Rigidbody2D>().velocity = new Vector2(-actualXVelocity - (Mathf.Sign(actualXVelocity) * ballXFactor), actualYVelocity + (Mathf.Sign(actualYVelocity) * ballYFactor)).normalized * velocidad;
                    dondeChoca = 3;
                }
                else if (hitY1.collider != null && hitY2.collider != null)
                {
                    // Both vertical probes hit a surface above or below, so Y reverses as it does
                    // for a top face.
                    this.GetComponent<Rigidbody2D>().velocity = new Vector2(actualXVelocity + (Mathf.Sign(actualXVelocity) * ballXFactor), -actualYVelocity - (Mathf.Sign(actualYVelocity) * ballYFactor)).normalized * velocidad;
                    dondeChoca = 4;
                }
                else
                {
                    // Fallback for angled normals: the ball is sent diagonally away from the hit
                    // object's centre, for example up-right when it lies above and to the right,
                    // and the random factors are then added.
                    Vector2 punto = this.transform.position - hit.transform.gameObject.transform.position;

                    float PuntoX = Mathf.Sign(punto.x) * 1;
                    float PuntoY = Mathf.Sign(punto.y) * 1;

                    this.GetComponent<Rigidbody2D>().velocity = new Vector2(PuntoX + (Mathf.Sign(PuntoX) * ballXFactor), PuntoY + (Mathf.Sign(PuntoY) * ballYFactor)).normalized * velocidad;
                    dondeChoca = 5;
                }
            }
            //Y SI HIZO CONTACTO CON UN LADRILLO LE MANDAMOS MENSAJE
            if (hit.collider.tag == "Breakable")
            {
                // DontRequireReceiver avoids an error when no OnTriggerEnter2D exists. Bricks get
                // their own collider as the argument, even in fireball mode.
                hit.collider.SendMessage("OnTriggerEnter2D", hit.collider, SendMessageOptions.DontRequireReceiver);
            }
            if (hit.collider.tag == "Unbreakable")
            {
                hit.collider.SendMessage("OnTriggerEnter2D", hit.collider, SendMessageOptions.DontRequireReceiver);
            }
            //Si le pego al losecollider se reinicia el contador
            if (hit.collider.tag == "LoseCollider")
            {
                // The lose collider and the magnetic field get the ball's collider instead, and
                // the field receives an exit message.
                hit.collider.SendMessage("OnTriggerEnter2D", myCollider, SendMessageOptions.DontRequireReceiver);
            }
            if (hit.collider.tag == "MagneticField")
            {
                hit.collider.SendMessage("OnTriggerExit2D", myCollider, SendMessageOptions.DontRequireReceiver);
            }
        }

        //la velocidad me da la velocidad a la que va.
        float velocidadBola = GetComponent<Rigidbody2D>().velocity.magnitude;
        float velocidadFinalX = GetComponent<Rigidbody2D>().velocity.x;
        float velocidadFinalY = GetComponent<Rigidbody2D>().velocity.y;

        //Eliminador de bolitas
        if (this.transform.position.x < -5.5f || this.transform.position.y < -1.75f 
            || this.transform.position.x > -2.5f || this.transform.position.y > -0.25f)
        {
            // Leaving the box x -5.5 to -2.5, y -1.75 to -0.25 freezes the game.
            Time.timeScale = 0f;
        }

        // pos was read at the start of the step, so this only resets z to 0; storing it as
        // previousPosition sets up the next step's movement.
        transform.position = pos;
        previousPosition = pos;
    }
}
