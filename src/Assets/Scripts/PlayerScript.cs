/*
 * Controls the player character. Each frame, Update picks the animation state, sends the position
 * to the ProceduralTiles component on worldGen, checks the pause key and reads hotbar scrolling.
 * Each physics step, FixedUpdate turns the body toward the mouse, checks ground contact with
 * raycasts and applies horizontal acceleration and a variable-height jump. It then passes mouse
 * buttons either to ProceduralTiles for placing or removing tiles, or to aiming and shooting when
 * slot 9 is active. The hotbar fields (tile, placeBlocks, Equipped) are written in Update and read
 * in FixedUpdate. grounded, moveInput and aimBackWards go the other way.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Tilemaps;
using Unity.VisualScripting;
using UnityEngine.UI;

public class PlayerScript : MonoBehaviour
{
    // two Dim Rigidbody cross reference -- 2D
    private Rigidbody2D rb2D;
    // Animator variable.
    private Animator animator;
    // 2D Box cross reference.
    private BoxCollider2D bc2D;
    /// <summary>
    /// Must carry a ProceduralTiles component. Every use fetches it again with GetComponent.
    /// </summary>
    [SerializeField] private GameObject worldGen;


    [Header("Controles : ")]
    // Keyboards entries 
    [SerializeField] private KeyCode upKeyCode, downKeyCode, leftKeyCode, rightKeyCode, InteractKeyCode, JumpKeyCode, sprintKeyCode;
    

    // Mouse entrie
    [SerializeField] private MouseButton leftMouseButton, rightMouseButton;
    [SerializeField] private KeyCode pauseMenuButton;


    [Header("Variables de Movimiento : ")]
    // Speed and Jump variables

    [SerializeField] private float speed;


    // Movimiento
    [Header("Variables de Movimiento : ")]
    [SerializeField] private float sprintSpeed;
    /// <summary>
    /// These rates are in units per second squared and are multiplied by Time.fixedDeltaTime in
    /// movement. For example, 50 at a 0.02 s step changes velocity by 1 unit/s per step.
    /// </summary>
    [SerializeField] private float walkAcceleration;
    [SerializeField] private float groundDeceleration;
    [SerializeField] private float airAcceleration;
    [SerializeField] private float airDeceleration;

    /// <summary>
    /// Only x is ever written, so transform.Translate moves the player horizontally by itself.
    /// Vertical motion comes from rb2D.velocity.
    /// </summary>
    private Vector2 velocity;
    /// <summary>
    /// Raw horizontal axis, written in movement and read by getState to choose the walk or run
    /// direction.
    /// </summary>
    private float moveInput;
    private bool grounded;

    // Salto
    [Header("Variables de Salto : ")]
    [SerializeField] private LayerMask layerForJump;
    /// <summary>
    /// Used as the upward velocity set on the Rigidbody when a jump starts, not as a height in
    /// units.
    /// </summary>
    [SerializeField] private float jumpHeight;
    // Colider
    [SerializeField] private float extendRayCast;

    /// <summary>
    /// Stays true while the jump key has been held since the last ground contact. Once the key is
    /// released in the air, it stays false until the player is grounded again.
    /// </summary>
    private bool holdJump;
    
    [Header("Animaciones : ")]
    [SerializeField] private bool activeMetalBall;
    [SerializeField] private bool Equipped;
    [SerializeField] private GameObject staticFrontArm, staticBackArm, head, handObject;
    [SerializeField] private SpriteRenderer MetalBall;

    /// <summary>
    /// Hashes of animator state names, given straight to Animator.CrossFade.
    /// </summary>
    private int
        idle = Animator.StringToHash("Idle"),

        // walk animations 
        walk = Animator.StringToHash("Walk"),
        reverseWalk = Animator.StringToHash("ReverseWalk"),

        jumpUp = Animator.StringToHash("JumpUp"),
        jumpMax = Animator.StringToHash("JumpMax"),
        jumpDown = Animator.StringToHash("JumpDown"),

        aim = Animator.StringToHash("Aim"),
        shoot = Animator.StringToHash("Shoot");

    // Tiempo para el disparo

    private float shootTime = 0.61f;
    /// <summary>
    /// currentState keeps the last state played, so CrossFade is called only when getState returns
    /// a different one.
    /// </summary>
    private int state, currentState;
    /// <summary>
    /// Only shootTimer starts true, meaning a shot is ready. The other flags start false.
    /// </summary>
    private bool aiming, shooting,aimBackWards,shootTimer = true ;

    // Animaciones de movimiento
    private int
    run = Animator.StringToHash("Run"),
    reverseRun = Animator.StringToHash("ReverseRun");

    [SerializeField] private GameObject tileText;
    /// <summary>
    /// Hotbar slot, kept in 1 to 9 by SelectTile. It starts at 0, so the first SelectTile wraps it
    /// to 9 and the player begins with slot 9's equipped hand object.
    /// </summary>
    int tile;
    /// <summary>
    /// Local x positions for the hotbar selector. SelectTile reads indices 0 to 8, so at least nine
    /// entries are needed.
    /// </summary>
    public float[] posHotBar;
    public GameObject SelectHotBar;
    public bool placeBlocks;

    void Start()
    {
        // El componente para poner masa
        rb2D = GetComponent<Rigidbody2D>();
        // Indicamos un objeto 2D
        bc2D = GetComponent<BoxCollider2D>();
        // Asignando componente animator a la variable
        animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        Animations();
        // Sends the position every frame under ProceduralTiles.PlayerPos.
        worldGen.GetComponent<ProceduralTiles>().PlayerPos = transform.position;
        PauseMenu();
        SelectTile();
    }

    void FixedUpdate()
    {
        // While a shot is in progress, the body keeps the facing it had when the shot started.
        if (!shooting)
            rotateArms();

        // Computed before movement so that the choice of acceleration and the jump use this step's
        // ground contact.
        grounded = IsGrounded();

        // Speed 0 makes the target velocity zero, so the player slows to a stop while aiming or
        // shooting but can still jump.
        if (aiming || shooting)
            movement(0);
        else
            movement(Input.GetKey(sprintKeyCode)? sprintSpeed : speed);

        if(!Equipped)
        {
            if(placeBlocks)
            {
                // GetMouseButton is true while the button is held, so tiles are placed or removed
                // every physics step. The right button works on the back layer (false) and the
                // left on the front.
                if (Input.GetMouseButton(1))
                    SetTile(GetTile(), false);
                if (Input.GetMouseButton(0))
                    SetTile(GetTile(), true);
            }
            else
            {
                if (Input.GetMouseButton(1))
                    BreakBlock(false);
                if (Input.GetMouseButton(0))
                    BreakBlock(true);
            }
        }
        else
        {
            // A left click while aiming, with a shot ready, starts a shot. The coroutine is
            // started by name, so its string must match shootEnumerator.
            if (aiming && Input.GetMouseButton(0) && shootTimer)
            {
                shooting = true;
                shootTimer = false;
                StartCoroutine("shootEnumerator");
            }else
            if (Input.GetMouseButton(1))
                aiming = true;
            else
            {
                // With neither fire condition nor the right button held, aiming and shooting are
                // cleared. A pending shootEnumerator still re-arms shootTimer later.
                aiming = false;
                shooting = false;
            }
        }
    }

    private void SelectTile()
    {
        // Scrolling down moves to the next slot and scrolling up to the previous one.
        if (Input.mouseScrollDelta.y < 0)
        {
            tile++;
        }
        else if (Input.mouseScrollDelta.y > 0)
        {
            tile--;
        }
        // Each frame changes tile by at most one, so a single wrap is enough: 10 becomes 1 and 0
        // becomes 9.
        if (tile > 9)
            tile -= 9;
        if (tile < 1)
            tile += 9;



        // Slots 1 to 7 place tiles, slot 8 removes them and slot 9 shows the hand object and turns
        // on aiming and shooting.
        switch (tile)
        {
            case 1:
                placeBlocks = true;
                handObject.SetActive(false);
                Equipped = false;
                SelectHotBar.transform.localPosition = new Vector2(posHotBar[0], SelectHotBar.transform.localPosition.y);
                break;
            case 2:
                placeBlocks = true;
                handObject.SetActive(false);
                Equipped = false;
                SelectHotBar.transform.localPosition = new Vector2(posHotBar[1], SelectHotBar.transform.localPosition.y);
                break;
            case 3:
                placeBlocks = true;
                handObject.SetActive(false);
                Equipped = false;
                SelectHotBar.transform.localPosition = new Vector2(posHotBar[2], SelectHotBar.transform.localPosition.y);
                break;
            case 4:
                placeBlocks = true;
                handObject.SetActive(false);
                Equipped = false;
                SelectHotBar.transform.localPosition = new Vector2(posHotBar[3], SelectHotBar.transform.localPosition.y);
                break;
            case 5:
                placeBlocks = true;
                handObject.SetActive(false);
                Equipped = false;
                SelectHotBar.transform.localPosition = new Vector2(posHotBar[4], SelectHotBar.transform.localPosition.y);
                break;
            case 6:
                placeBlocks = true;
                handObject.SetActive(false);
                Equipped = false;
                SelectHotBar.transform.localPosition = new Vector2(posHotBar[5], SelectHotBar.transform.localPosition.y);
                break;
            case 7:
                placeBlocks = true;
                handObject.SetActive(false);
                Equipped = false;
                SelectHotBar.transform.localPosition = new Vector2(posHotBar[6], SelectHotBar.transform.localPosition.y);
                break;
            case 8:
                placeBlocks = false;
                handObject.SetActive(false);
                Equipped = false;
                SelectHotBar.transform.localPosition = new Vector2(posHotBar[7], SelectHotBar.transform.localPosition.y);
                break;
            case 9:
                placeBlocks = false;
                handObject.SetActive(true);
                Equipped = true;
                SelectHotBar.transform.localPosition = new Vector2(posHotBar[8], SelectHotBar.transform.localPosition.y);

                break;
        }
    }
    /// <summary>
    /// Maps the hotbar slot to the tile id passed to ProceduralTiles.SetTile. Slots 8 and 9, and
    /// any other value, give 0.
    /// </summary>
    private int GetTile()
    {
        switch (tile)
        {
            case 1:
                return 1;
            case 2:
                return 2;
            case 3:
                return 3;
            case 4:
                return 7;
            case 5:
                return 15;
            case 6:
                return 13;
            case 7:
                return 16;
            case 8:
                return 0;
            case 9:
                return 0;
        }
        return 0;
    }

    private void BreakBlock(bool front)
    {
        // The mouse position is turned into world space. Converting to Vector2 drops z.
        Vector2 posi = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        worldGen.GetComponent<ProceduralTiles>().DeleteTile(posi, front);
    }
    private void SetTile(int tile, bool front)
    {
        Vector2 posi = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        worldGen.GetComponent<ProceduralTiles>().SetTile(tile, posi, front);
    }



    private void PauseMenu()
    {
        // GetKeyDown fires once per press, so holding the key calls PauseGame only once.
        if (Input.GetKeyDown(pauseMenuButton))
        {
            SceneControlls.PauseGame();
        }
    }
    private void Animations()
    {
        state = getState();
        if (currentState != state)
        {
            // se le indica el estado
            animator.CrossFade(state, 0f, 0);
            currentState = state;
        }
    }

    /// <summary>
    /// Airborne states are checked first, by vertical speed. In the air with a vertical speed from
    /// -0.1 to 0.1, or exactly 1, nothing matches and idle is returned. On the ground, shoot and
    /// aim come before movement.
    /// </summary>
    private int getState()
    {

        if (!grounded && rb2D.velocity.y > 1f)
        {
            return (jumpUp);
        }
        if (!grounded && rb2D.velocity.y > 0.1 && rb2D.velocity.y < 1f)
        {
            return (jumpMax);
        }
        if (!grounded && rb2D.velocity.y < -0.1)
        {
            return (jumpDown);
        }
        if (grounded)
        {
            if (shooting)
                return (shoot);

            if (aiming)
                return (aim);

            // Animations follow facing, not screen direction. Moving right while facing left
            // (aimBackWards) plays the reverse animation, and moving left while facing left plays
            // the forward one.
            if (moveInput > 0 && aimBackWards && Input.GetKey(sprintKeyCode))
                return (reverseRun);
            if (moveInput > 0 && aimBackWards && !Input.GetKey(sprintKeyCode))
                return (reverseWalk);

            if (moveInput > 0 && !aimBackWards && Input.GetKey(sprintKeyCode))
                return (run);
            if (moveInput > 0 && !aimBackWards && !Input.GetKey(sprintKeyCode))
                return (walk);

            if (moveInput < 0 && aimBackWards && Input.GetKey(sprintKeyCode))
                return (run);
            if (moveInput < 0 && aimBackWards && !Input.GetKey(sprintKeyCode))
                return (walk);
            
            if (moveInput < 0 && !aimBackWards && Input.GetKey(sprintKeyCode))
                return (reverseRun);
            if (moveInput < 0 && !aimBackWards && !Input.GetKey(sprintKeyCode))
                return (reverseWalk);


        }

        return (idle);
    }

    /// <summary>
    /// The speed parameter hides the field of the same name. Callers pass 0, sprintSpeed or speed.
    /// </summary>
    private void movement(float speed)
    {
        moveInput = Input.GetAxisRaw("Horizontal");
        // accelaration and aceleration
        float acceleration = grounded ? walkAcceleration : airAcceleration;
        float deceleration = grounded ? groundDeceleration : airDeceleration;

        // Input against the current velocity first brakes toward 0 and does not reverse in the
        // same step. For example, x 3 with deceleration 20 and a 0.02 s step becomes 2.6.
        if ((velocity.x > 0 && moveInput < 0) || (velocity.x < 0 && moveInput > 0))
        {
            velocity.x = Mathf.MoveTowards(velocity.x, 0, deceleration * Time.fixedDeltaTime);
        }

        else if (moveInput != 0)
        {
            // Speeds up toward speed × input. For example, from 0 with speed 5, input 1 and
            // acceleration 50, x rises by 1 per step and reaches 5 after five steps.
            velocity.x = Mathf.MoveTowards(velocity.x, speed * moveInput, acceleration * Time.fixedDeltaTime);

        }
        else
        {
            velocity.x = Mathf.MoveTowards(velocity.x, 0, deceleration * Time.fixedDeltaTime);
            state = idle;
        }
        if(grounded)
        {
            holdJump = true;
        }

        // Contact with the ground re-arms holdJump, and it then stays true only while the jump key
        // is held.
        if (Input.GetKey(JumpKeyCode) && holdJump)
        {
            holdJump = true;
        }
        else
        {
            holdJump = false;
        }

        // With the key held on the ground, the jump velocity is set again every grounded step, so
        // the jump starts as soon as contact is lost.
        if (holdJump && grounded)
        {
            rb2D.velocity = new Vector2(rb2D.velocity.x, jumpHeight);
        }
        else if (!holdJump)
        {
            // While rising without the key held, upward speed is halved every step, for example 8,
            // 4, 2 and so on. Letting go early gives a shorter jump.
            if (rb2D.velocity.y > 0)
            {
                rb2D.velocity = new Vector2(rb2D.velocity.x, rb2D.velocity.y / 2);
            }
            holdJump = false;
        }
        // Horizontal motion is applied directly to the transform, separate from the Rigidbody's
        // own velocity.
        transform.Translate(velocity * Time.fixedDeltaTime);
    }

    /// <summary>
    /// Works out the mouse angle and lets Rotate flip the body to face the mouse.
    /// </summary>
    private void rotateArms()
    {
        float aimAngle = MouseDirectionAngle();

        aimAngle = Rotate(aimAngle);
        
    }
    private float Rotate(float angle)
    {
        // An angle strictly between 90 and 270 means the mouse is left of the player. Mirroring
        // turns 135 into 45 and 225 into -45, and localScale.x and the MetalBall sprite are
        // flipped.
        if (angle > 90 && angle < 270)
        {
            aimBackWards = true;
            angle = 180 - angle;
            transform.localScale = new Vector3(-1f, transform.localScale.y, transform.localScale.z);
            MetalBall.flipX = true;
        }
        else
        {
            aimBackWards = false;
            transform.localScale = new Vector3(1f, transform.localScale.y, transform.localScale.z);
            MetalBall.flipX = false;
        }
        return angle;
    }

    /// <summary>
    /// Atan2 returns -180 to 180 degrees, and adding 360 to negative values moves the result to 0
    /// to 360. A mouse straight below gives -90, which becomes 270 and does not count as facing
    /// backwards.
    /// </summary>
    private float MouseDirectionAngle()
    {
        float xDis = (Camera.main.ScreenToWorldPoint(Input.mousePosition).x - transform.position.x);
        float angle = Mathf.Atan2((Camera.main.ScreenToWorldPoint(Input.mousePosition).y - transform.position.y), xDis) * Mathf.Rad2Deg;
        if (angle < 0)
        {
            angle += 360;
        }
        return angle;
    }

    

    /// <summary>
    /// Casts up to three rays down from the collider's bottom: the centre first, then the left and
    /// right edges starting 0.119 higher. The first hit on layerForJump counts as grounded. DrawRay
    /// only shows the rays in the Scene view.
    /// </summary>
    private bool IsGrounded()
    {
        /* Origen : bc2D.bounds.center.x
                    bc2D.bounds.center.y - bc2D.bounds.extents.y

        Direccion : Vector2.down
         
        Distancia : extendRayCast

        LayerMask : layer for JUMPS
      
        */

        RaycastHit2D hit = Physics2D.Raycast(new Vector2(bc2D.bounds.center.x, bc2D.bounds.center.y - bc2D.bounds.extents.y)
            , Vector2.down, extendRayCast, layerForJump);
        Debug.DrawRay(new Vector3(bc2D.bounds.center.x, bc2D.bounds.center.y - bc2D.bounds.extents.y)
            , Vector2.down * extendRayCast, Color.red);

        if (hit.collider == null)
        {
            hit = Physics2D.Raycast(new Vector2(bc2D.bounds.center.x - bc2D.bounds.extents.x, bc2D.bounds.center.y - bc2D.bounds.extents.y + 0.119f)
                        , Vector2.down, extendRayCast, layerForJump);
            Debug.DrawRay(new Vector3(bc2D.bounds.center.x - bc2D.bounds.extents.x, bc2D.bounds.center.y - bc2D.bounds.extents.y)
                , Vector2.down * extendRayCast, Color.green);
        }
        if (hit.collider == null)
        {
            hit = Physics2D.Raycast(new Vector2(bc2D.bounds.center.x + bc2D.bounds.extents.x, bc2D.bounds.center.y - bc2D.bounds.extents.y + 0.119f)
            , Vector2.down, extendRayCast, layerForJump);
            Debug.DrawRay(new Vector3(bc2D.bounds.center.x + bc2D.bounds.extents.x, bc2D.bounds.center.y - bc2D.bounds.extents.y)
                , Vector2.down * extendRayCast, Color.green);
        }
        
        return hit.collider != null;
    }
    public void reposition()
    {
        // Moves the player to a fixed world point at (50, 100) with z 0.
        gameObject.transform.position = new Vector3(50f, 100f);

    }
    /// <summary>
    /// After shootTime seconds of scaled time, ends the shot and allows the next one.
    /// </summary>
    private IEnumerator shootEnumerator()
    {
        yield return new WaitForSeconds(shootTime);
        shootTimer = true;
        shooting = false;
        Debug.Log("dispare!");
    }

    /// <summary>
    /// SelectTile sets Equipped and handObject from the hotbar slot every Update, so this state
    /// lasts only until the next frame's SelectTile.
    /// </summary>
    public void Equip()
    {
        Equipped = true;
        handObject.SetActive(true);
    }
    public void Unequip()
    {
        Equipped = false;
        handObject.SetActive(false);
    }
}
