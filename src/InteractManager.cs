/*
 * Drives the player's input from a ray cast along this object's forward axis. The tag of whatever
 * collider the ray hits within RangeWeapon decides what the trigger or mouse button does: firing
 * the current weapon, opening boxes, grabbing pickups, highlighting and pressing menu buttons, or
 * teleporting. Touchpad swipes (through HandleTouchHandler), the D-pad and the Q/E keys turn the
 * player 90 degrees or cycle through the Weapons list, and Back or P toggles pause. Start must run
 * before the rest: it sets up the PlayerController, IndexLastWeapon and the touchpad subscription,
 * and a short coroutine then attaches this object and the weapon holder to the head or the left
 * hand. A teleport needs the trigger held for NeedTimeWait seconds, which is tracked across frames
 * by StartTime, CurrentTime, ProgressCursor and AllowTeleport.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


// этот скрипт является обьязательным для юзания
// он является moment of truth для управления.

// этот обьект создает в обьекте КАМЕРА и который управляет всем.

public class InteractManager : MonoBehaviour
{
    // переменные которые определяют состояние клавиатуры
    // если геймпада нет, этот обьект надо передержать
    public bool NoneController;
    // для offLine управления геймпада
    public bool CompUsing; // юзание компьютера
    /// <summary>
    /// When true, neither the touchpad Up/Down swipes nor the D-pad or Q/E keys change the weapon.
    /// </summary>
    public bool BlockSwapWeapon;

    // указатель
    public Transform Pointer;
    // радиус обстрела
    public float RangeWeapon = 4.0f;
    // наш игрок
    public GameObject Player;
    // текущее оружие
    public GameObject CurrentWeapon;
    /// <summary>
    /// Index into Weapons of the active weapon; starts at 0 and changes only through ChangeWeapon.
    /// </summary>
    private int IndexCurrentWeapon;
    // нужен для определения последнего оружия
    private int IndexLastWeapon;
    // список оружий
    public List<GameObject> Weapons;
    // для доступа к элементам контроллера
    private PlayerController m_PlayerController;

    /// <summary>
    /// Arc drawn from PointStartLine to a teleport point; Start sizes it to CountPointInLine, which
    /// matches the length of the array CalculatePointsLine returns.
    /// </summary>
    public LineRenderer LineTeleport;
    /// <summary>
    /// Needs at least 2 so the arc keeps both its start point and its end point.
    /// </summary>
    public int CountPointInLine = 10;
    public Transform PointStartLine;
    /// <summary>
    /// Cursor shown above the teleport point; its material's _ColorRampOffset displays the hold
    /// progress.
    /// </summary>
    public Renderer CursorTime;
    /// <summary>
    /// Time.time at which the trigger was pressed on a teleport point, or 0 when no hold is
    /// running.
    /// </summary>
    private float CurrentTime;
    /// <summary>
    /// Seconds the trigger must be held before a teleport; e.g. with 1.5, a hold of 0.75 s gives
    /// ProgressCursor 0.5.
    /// </summary>
    public float NeedTimeWait;
    /// <summary>
    /// Height above the player's Y at which the arc's control point sits.
    /// </summary>
    public float HeightInLineOffset = 3.0f;

    /// <summary>
    /// True while a teleport hold is in progress; the end of Update then advances ProgressCursor.
    /// </summary>
    private bool StartTime;
    /// <summary>
    /// Set once ProgressCursor reaches 1; the next frame that still hits a teleport point performs
    /// the teleport and clears it.
    /// </summary>
    private bool AllowTeleport;
    private float ProgressCursor;

    // чзона для передачи игроку
    public Transform PointMagnit;




    /// <summary>
    /// Alternates on each Back or P press; true means the last press called pause.
    /// </summary>
    [HideInInspector]
    public bool FirstPreesBack;


    /// <summary>
    /// Local position the Pointer returns to when the ray hits nothing.
    /// </summary>
    private Vector3 NormalStatePointer = new Vector3(0, 0, 3);

    /// <summary>
    /// Sets up what the other methods rely on: m_PlayerController, IndexLastWeapon and the touchpad
    /// subscription.
    /// </summary>
    void Start()
    {
        LineTeleport.positionCount = CountPointInLine;
        // подключаем скрипт
        m_PlayerController = Player.GetComponent<PlayerController>();
        // Highest valid index into Weapons; a value of 0 or less (one weapon or none) disables
        // weapon cycling in every input path.
        IndexLastWeapon = Weapons.Count - 1;


        // Controller placement is done in the coroutine, which waits 0.1 s before reading the
        // connected controllers.
        StartCoroutine(WaitToDetectController());
        OVRTouchpad.Create();
        OVRTouchpad.TouchHandler += HandleTouchHandler;
    }

    // The touchpad event is static, so the handler goes with this object.
    void OnDestroy()
    {
        OVRTouchpad.TouchHandler -= HandleTouchHandler;
    }

    /// <summary>
    /// Parent for this object when no tracked remote is connected, so the ray then follows the
    /// head.
    /// </summary>
    public Transform CenterEyeAnchor;
    public Transform LeftHand;
    public Transform ObjectsNeedWeapon;
    /// <summary>
    /// Holder that ObjectsNeedWeapon is attached to when no remote is connected.
    /// </summary>
    public Transform PointPositionWeaponIfNoneController;
    /// <summary>
    /// Local offset applied under CenterEyeAnchor in the no-remote case.
    /// </summary>
    public Vector3 LocalPositonIntaractManagerIfNoneController;

    // активное состояние
    public OVRInput.Controller CurentStateActiveController;
    // списки подключаемых геймпадов
    public OVRInput.Controller CurentStateConnectedController;
    public bool RCon;
    public bool LCon;

    /// <summary>
    /// With neither remote connected, both this object and ObjectsNeedWeapon go to the head; a
    /// connected left remote moves both to LeftHand. A right remote alone leaves both where they
    /// already are.
    /// </summary>
    IEnumerator WaitToDetectController()
    {
        yield return new WaitForSeconds(0.1f);
        CurentStateConnectedController = OVRInput.GetConnectedControllers();



        // если пульта нет прирепляем к камере, существует обьектов этого типа не может быть больше 1
        if (!OVRInput.IsControllerConnected(OVRInput.Controller.RTrackedRemote)
            && !OVRInput.IsControllerConnected(OVRInput.Controller.LTrackedRemote))
        {
            ObjectsNeedWeapon.parent = PointPositionWeaponIfNoneController;
            ObjectsNeedWeapon.localPosition = Vector3.zero;
            ObjectsNeedWeapon.localRotation = Quaternion.identity;

            this.transform.parent = CenterEyeAnchor;
            this.transform.localPosition = LocalPositonIntaractManagerIfNoneController;
            this.transform.localRotation = Quaternion.identity;

            NoneController = true;
        }


        // если есть работающий геймпад левый, прикрепляем к левой руке
        if (OVRInput.IsControllerConnected(OVRInput.Controller.LTrackedRemote))
        {
            this.transform.parent = LeftHand;
            this.transform.localPosition = Vector3.zero;
            this.transform.localRotation = Quaternion.identity;

            // двигаем локалбну позицию, общий обьект
            ObjectsNeedWeapon.parent = LeftHand;
            ObjectsNeedWeapon.localPosition = Vector3.zero;
            ObjectsNeedWeapon.localRotation = Quaternion.identity;
        }
    }



    


    /// <summary>
    /// Swipes act only while CompUsing is true. Right and Left turn the player by ±90 degrees about
    /// Y and notify any EventSwipeCamera on this object. Up and Down cycle the weapons forward or
    /// back with wraparound, the same way the D-pad does in Update.
    /// </summary>
    private void HandleTouchHandler(object sender, System.EventArgs e)
    {
        OVRTouchpad.TouchArgs touchArgs = (OVRTouchpad.TouchArgs)e;

        if (CompUsing)
        {
            if (touchArgs.TouchType == OVRTouchpad.TouchEvent.Right)
            {
                m_PlayerController.Rotate(new Vector3(0, 90, 0));

                if (gameObject.GetComponent<EventSwipeCamera>())
                {
                    gameObject.GetComponent<EventSwipeCamera>().PlayerSwipeCamera();
                }
            }
            else if (touchArgs.TouchType == OVRTouchpad.TouchEvent.Left)
            {
                // смещаем игрока
                m_PlayerController.Rotate(new Vector3(0, -90, 0));

                // enemys
                if (gameObject.GetComponent<EventSwipeCamera>())
                {
                    gameObject.GetComponent<EventSwipeCamera>().PlayerSwipeCamera();
                }
            }

            // светим оружия
            else if (touchArgs.TouchType == OVRTouchpad.TouchEvent.Up)
            {


                if (!BlockSwapWeapon)
                {
                    // Example with three weapons (IndexLastWeapon 2): from index 2 it wraps to 0,
                    // and from any other index it steps up by one.
                    if (IndexLastWeapon > 0)
                    {
                        if (IndexCurrentWeapon == IndexLastWeapon)
                        {
                            ChangeWeapon(0);
                        }
                        else
                        {
                            ChangeWeapon(IndexCurrentWeapon + 1);
                        }
                    }
                }
            }
            else if (touchArgs.TouchType == OVRTouchpad.TouchEvent.Down)
            {

                if (IndexLastWeapon > 0 && !BlockSwapWeapon)
                {
                    // Down steps back by one; from index 0 it wraps to IndexLastWeapon.
                    if (IndexCurrentWeapon == 0)
                    {
                        ChangeWeapon(IndexLastWeapon);
                    }
                    else
                    {
                        ChangeWeapon(IndexCurrentWeapon - 1);
                    }
                }
            }
        }
    }


    /// <summary>
    /// Menu button currently highlighted, kept so it can be unhighlighted when the ray leaves it or
    /// moves to another button.
    /// </summary>
    private UiButton CurrentButton;
    // стартовое меню появление
    private StartNewGame m_StartNewGame;
    private bool ButtonBackPress;

    /// <summary>
    /// Each frame, one raycast picks the interaction for the hit tag, and menu highlights and the
    /// teleport arc are updated or cleared. Then the D-pad and keyboard are read for turning,
    /// weapon swaps and pause. Last, the teleport hold progress is advanced.
    /// </summary>
    void Update()
    {
        
        RaycastHit hit;

        // On a miss, the else branch resets the pointer, the teleport state and any highlight.
        if (Physics.Raycast(transform.position, transform.forward, out hit, RangeWeapon))
        {
            Collider Point = hit.collider;
            string tag = Point.tag;
            Pointer.position = hit.point;
            Pointer.rotation = Quaternion.Euler(hit.normal);

            // Firing reads held buttons (Get), so it repeats every frame while held; most other
            // tags use GetDown and act once per press.
            if (tag == "Enemy" || tag == "RocketAssault")
            {
                if (OVRInput.Get(OVRInput.Button.PrimaryIndexTrigger) 
                    || OVRInput.Get(OVRInput.Button.SecondaryIndexTrigger) || Input.GetMouseButton(0))
                {
                    // CurrentWeapon must carry a RocketLounch component.
                    CurrentWeapon.GetComponent<RocketLounch>().Fire();
                }
            }

            // рычаг мишения
            else if (tag == "Joyst")
            {
                // Only the controller triggers act on Joyst; the mouse button does not.
                if (OVRInput.GetDown(OVRInput.Button.PrimaryIndexTrigger) ||
                    OVRInput.GetDown(OVRInput.Button.SecondaryIndexTrigger))
                {
                    Point.GetComponent<Joyst>().Do();
                }
            }

            // дроп бонус патрон здоровье
            else if (tag == "Box")
            {
                if (OVRInput.GetDown(OVRInput.Button.PrimaryIndexTrigger)
                    || OVRInput.GetDown(OVRInput.Button.SecondaryIndexTrigger) || Input.GetMouseButtonDown(0))
                {

                    Box m_Box = Point.GetComponent<Box>();

                    // An opened box gives nothing again, so repeated presses on it are ignored.
                    if (!m_Box.open)
                    {

                        m_Box.Open();

                        int GetCount = m_Box.GetValueCount();

                        // Ammo is credited to the weapon at IndexCurrentWeapon.
                        if (m_Box.TypeBoxDrop == Box.TypeBox.Ammo)
                        {
                            // выдаем игроку патроны
                            m_PlayerController.TakeAmmo(GetCount, IndexCurrentWeapon);

                        }
                        else if (m_Box.TypeBoxDrop == Box.TypeBox.Health)
                        {
                            m_PlayerController.TakeHealth(GetCount);
                        }
                    }
                }
            }

            // дроп текст
            else if (tag == "Text")
            {
                if (OVRInput.GetDown(OVRInput.Button.PrimaryIndexTrigger)
                    || OVRInput.GetDown(OVRInput.Button.SecondaryIndexTrigger) || Input.GetMouseButtonDown(0))
                {
                    Destroy(Point.gameObject);
                }
            }

            // процесс влияния на здоровье
            else if (tag == "Health")
            {
                if (OVRInput.Get(OVRInput.Button.PrimaryIndexTrigger) ||
                    OVRInput.Get(OVRInput.Button.SecondaryIndexTrigger) || Input.GetMouseButton(0))
                {
                    // A held trigger keeps calling Grab every frame, with PointMagnit as the pull
                    // target.
                    Point.GetComponent<HealthObject>().Grab(PointMagnit, m_PlayerController);
                }
            }

            else if (tag == "Ammo")
            {
                // процесс влияния на патроны
                if (OVRInput.Get(OVRInput.Button.PrimaryIndexTrigger) ||
                    OVRInput.Get(OVRInput.Button.SecondaryIndexTrigger) || Input.GetMouseButton(0))
                {
                    Point.GetComponent<AmmoObject>().Grab(PointMagnit, m_PlayerController);
                }
            }

            // entered in object .................................................
            else if (tag == "LockObject")
            {
                if (OVRInput.GetDown(OVRInput.Button.PrimaryIndexTrigger) ||
                    OVRInput.GetDown(OVRInput.Button.SecondaryIndexTrigger) || Input.GetMouseButtonDown(0))
                {
                    Point.GetComponent<ControlInteractiveObjects>().CallInput();
                }
            }

            // WeaponTutorial ..........................
            else if (tag == "WeaponTutorial")
            {
                if (OVRInput.GetDown(OVRInput.Button.PrimaryIndexTrigger) ||
                    OVRInput.GetDown(OVRInput.Button.SecondaryIndexTrigger) || Input.GetMouseButtonDown(0))
                {
                    Point.GetComponent<WeaponTutorial>().Grab(PointMagnit);
                }
            }



            // взамодействие с меню

            if (tag == "StartNewGame")
            {
                if (OVRInput.GetDown(OVRInput.Button.PrimaryIndexTrigger) ||
                    OVRInput.GetDown(OVRInput.Button.SecondaryIndexTrigger) || Input.GetMouseButtonDown(0))
                {
                    Point.GetComponent<StartNewGame>().TeleportToTutorial();
                }

                // The highlight runs whether or not the trigger was pressed; ButtonSelect guards
                // ChangeColor so it is called only on the first frame of hovering.
                m_StartNewGame = Point.gameObject.GetComponent<StartNewGame>();

                if (!m_StartNewGame.ButtonSelect)
                {
                    m_StartNewGame.ButtonSelect = true;
                    m_StartNewGame.ChangeColor(true);
                }
            }
            else
            {
                // Any other tag clears the highlight on the start button the ray has left.
                if (m_StartNewGame)
                {
                    m_StartNewGame.ButtonSelect = false;
                    m_StartNewGame.ChangeColor(false);

                    m_StartNewGame = null;
                }
            }

            // кнопки в меню

            if (tag == "UiButton")
            {
                if (OVRInput.GetDown(OVRInput.Button.PrimaryIndexTrigger) ||
                    OVRInput.GetDown(OVRInput.Button.SecondaryIndexTrigger) || Input.GetMouseButtonDown(0))
                {
                    Point.GetComponent<UiButton>().ButtonPress();
                }

                // Moving straight onto another button leaves the old one, as the miss branch does.
                if (CurrentButton && CurrentButton.gameObject != Point.gameObject)
                {
                    CurrentButton.ButtonSelect = false;
                    CurrentButton.ChangeColor(false);
                }

                CurrentButton = Point.gameObject.GetComponent<UiButton>();

                // ChangeColor(true) is called only on the frame the button becomes selected.
                if (!CurrentButton.ButtonSelect)
                {
                    CurrentButton.ButtonSelect = true;
                    CurrentButton.ChangeColor(true);
                    
                }
 
            }else
            {
                if (CurrentButton)
                {
                    CurrentButton.ButtonSelect = false;
                    CurrentButton.ChangeColor(false);

                    CurrentButton = null;
                }
            }


            // TELEPORT ..........................

            if (tag == "PortPoint" || tag == "PortPointRotate")
            {
                // The teleport target is the hit object's first child; the arc, the cursor and the
                // teleport all use its position.
                Transform PointHit = hit.transform.GetChild(0);


                // телепортация

                CursorTime.transform.position = PointHit.position + new Vector3(0, 0.36f, 0);
                CursorTime.gameObject.SetActive(true);

                

                // The arc is rebuilt every frame so that it follows the hand.
                LineTeleport.SetPositions(CalculatePointsLine(PointStartLine.position, PointHit.position));
                LineTeleport.enabled = true;

                // A press starts the hold timer from zero.
                if (OVRInput.GetDown(OVRInput.Button.PrimaryIndexTrigger) ||
                    OVRInput.GetDown(OVRInput.Button.SecondaryIndexTrigger) || Input.GetMouseButtonDown(0))
                {
                    CursorTime.material.SetFloat("_ColorRampOffset", 0);
                    ProgressCursor = 0;
                    StartTime = true;
                    CurrentTime = Time.time;

                }

                // Releasing the trigger cancels the hold, so progress must start over with a new
                // press.
                if (OVRInput.GetUp(OVRInput.Button.PrimaryIndexTrigger) ||
                    OVRInput.GetUp(OVRInput.Button.SecondaryIndexTrigger) || Input.GetMouseButtonUp(0))
                {
                    CursorTime.material.SetFloat("_ColorRampOffset", 0);
                    ProgressCursor = 0;
                    StartTime = false;
                    CurrentTime = 0;
                }


                // AllowTeleport is set by the progress check at the end of an earlier frame. The
                // teleport therefore happens a frame after the hold completes, and only if the ray
                // is still on a teleport point.
                if (AllowTeleport)
                {
                    AllowTeleport = false;
                    StartTime = false;
                    CurrentTime = 0;
                    ProgressCursor = 0;
                    CursorTime.material.SetFloat("_ColorRampOffset", 0);
                    CursorTime.gameObject.SetActive(false);

                    // PortPointRotate also passes the child's rotation to Teleport.
                    if (tag == "PortPoint")
                    {
                        m_PlayerController.Teleport(PointHit.position); 
                    }
                    else if(tag == "PortPointRotate")
                    {
                        m_PlayerController.Teleport(PointHit.position, PointHit.rotation);
                    }
                   
                }

            }
            else
            {
                // Leaving the teleport point cancels any hold in progress.
                if(LineTeleport.enabled)
                {
                    LineTeleport.enabled = false;
                }

                StartTime = false;
                AllowTeleport = false;
                CursorTime.gameObject.SetActive(false);
                CursorTime.material.SetFloat("_ColorRampOffset", 0);
                ProgressCursor = 0;
            }


        }
        else
        {
            Pointer.localPosition = NormalStatePointer;

            if (LineTeleport.enabled)
            {
                LineTeleport.enabled = false;
            }

            StartTime = false;
            AllowTeleport = false;
            CursorTime.gameObject.SetActive(false);
            CursorTime.material.SetFloat("_ColorRampOffset", 0);
            ProgressCursor = 0;

            // The start-game button also loses its highlight on a miss.
            if (m_StartNewGame)
            {
                m_StartNewGame.ButtonSelect = false;
                m_StartNewGame.ChangeColor(false);

                m_StartNewGame = null;
            }

            // Off the menu into nothing leaves the button too.
            if (CurrentButton)
            {
                CurrentButton.ButtonSelect = false;
                CurrentButton.ChangeColor(false);

                CurrentButton = null;
            }
        }


        // rotate

        if (OVRInput.GetDown(OVRInput.Button.DpadRight))
        {
            m_PlayerController.Rotate(new Vector3(0, 90, 0));

            if (gameObject.GetComponent<EventSwipeCamera>())
            {
                gameObject.GetComponent<EventSwipeCamera>().PlayerSwipeCamera();
            }
        }
        else if (OVRInput.GetDown(OVRInput.Button.DpadLeft))
        {
            // смещаем игрока
            m_PlayerController.Rotate(new Vector3(0, -90, 0));

            // enemys
            if (gameObject.GetComponent<EventSwipeCamera>())
            {
                gameObject.GetComponent<EventSwipeCamera>().PlayerSwipeCamera();
            }

        }

        // уни касания и нажатия будут интегрироваться в фукнцию void HandleTouchHandler(object sender, System.EventArgs e)
        // которая применяется к геймпаду

        // светим оружия
        else if ((OVRInput.GetDown(OVRInput.Button.DpadUp) || Input.GetKeyDown(KeyCode.Q)) && !BlockSwapWeapon)
        {
            // Q and E act the same as D-pad Up and Down. Because of the else-if chain, a turn
            // pressed in the same frame takes precedence over a weapon swap.
            if (IndexLastWeapon > 0)
            {
                if (IndexCurrentWeapon == IndexLastWeapon)
                {
                    ChangeWeapon(0);
                }
                else
                {
                    ChangeWeapon(IndexCurrentWeapon + 1);
                }
            }
        }
        else if ((OVRInput.GetDown(OVRInput.Button.DpadDown) || Input.GetKeyDown(KeyCode.E)) && !BlockSwapWeapon)
        {
            if (IndexLastWeapon > 0)
            {
                if (IndexCurrentWeapon == 0)
                {
                    ChangeWeapon(IndexLastWeapon);
                }
                else
                {
                    ChangeWeapon(IndexCurrentWeapon - 1);
                }
            }
        }

        // exit game
        if (OVRInput.GetDown(OVRInput.Button.Back) || Input.GetKeyDown(KeyCode.P))
        {
            // The first press pauses, and the next press continues.
            if (!FirstPreesBack)
            {
                m_PlayerController.CallPause();
                FirstPreesBack = true;
            }
            else
            {
                m_PlayerController.CallContinue();
                FirstPreesBack = false;
            }
        }

        // This runs after the raycast, so progress computed here is acted on in the next frame's
        // teleport check.
        if (StartTime)
        {
            // Example: with NeedTimeWait 2 and 1 s since the press, the progress is 0.5; it keeps
            // growing past 1 while the trigger is held.
            ProgressCursor = (Time.time - CurrentTime) / NeedTimeWait;
            CursorTime.material.SetFloat("_ColorRampOffset", ProgressCursor);

            if (ProgressCursor >= 1)
            {
                AllowTeleport = true;
            }
        }

    }


    #region Weapons

    /// <summary>
    /// Deactivates the old weapon, activates the one at the given index and points CurrentWeapon at
    /// it; the index must lie within Weapons.
    /// </summary>
    private void ChangeWeapon(int idexNeedWeapon)
    {
        Weapons[IndexCurrentWeapon].SetActive(false);
        IndexCurrentWeapon = idexNeedWeapon;
        Weapons[IndexCurrentWeapon].SetActive(true);

        CurrentWeapon = Weapons[IndexCurrentWeapon];
    }

    #endregion




    /// <summary>
    /// Switches to index 1 of Weapons, so the list needs at least two entries.
    /// </summary>
    public void ActivateFirstWeapon()
    {
        ChangeWeapon(1);
    }



    private bool port = true;

    IEnumerator wait()
    {
        yield return new WaitForSeconds(0.5f);
        port = true;
    }

    /// <summary>
    /// Samples a quadratic Bezier curve from StartPoint to EndPoint whose control point sits above
    /// their midpoint, at HeightInLineOffset over the player's Y.
    /// </summary>
    private Vector3[] CalculatePointsLine(Vector3 StartPoint, Vector3 EndPoint)
    {
        Vector3[] LinePoints = new Vector3[CountPointInLine];
        LinePoints[0] = StartPoint;

        Vector3 FirstPoint = (StartPoint + EndPoint) / 2;

        FirstPoint = new Vector3(FirstPoint.x, HeightInLineOffset + Player.transform.position.y, FirstPoint.z);

        // Example with 10 points: t is 0.1, so slots 1 to 9 are computed at i = 0.1 to 0.9, and
        // slot 9 is then overwritten with EndPoint.
        float t = 1.0f / CountPointInLine;

        // The loop is counted by an int, so float drift in i cannot change the number of points.
        int count = 1;
        for (float i = t; count < CountPointInLine; i += t)
        {
            // B(i) = (1−i)²·start + 2(1−i)i·control + i²·end.
            LinePoints[count] = Mathf.Pow(1 - i, 2) * StartPoint + 2 * (1 - i) * i * FirstPoint + Mathf.Pow(i, 2) * EndPoint;
            count++;
        }
        LinePoints[CountPointInLine - 1] = EndPoint;

        return LinePoints;
    }
}
