/*
 * Drives a free-flying scene camera and jumps it to named preset views. Awake caches the Camera
 * component and fills the preset tables. Every frame after that, Update records the mouse
 * position, applies right-drag rotation and Shift+scroll zoom, and moves the camera with WASD and
 * Q/E. SetCameraTransform is called from other components; it looks a name up separately in the
 * position and angle tables and overwrites the camera transform, so any free movement is replaced
 * on each jump. Movement goes through MCamera and presets through MainCamera, which are the same
 * object.
 */
using System.Collections.Generic;
using UnityEngine;




public class TestScene_CameraController : MonoBehaviour
{
    [Header("Camera Object ")]
    public GameObject MainCamera;
    /// <summary>
    /// Cached once in Awake and used only for field-of-view zoom.
    /// </summary>
    private Camera CameraComponent = null;

    [Header("Speed")]
    public float MoveSpeed = 5;
    public float RotationSpeed = 5;


    [Header("Mouse Position")]
    Vector2 PreMousePos;
    Vector2 CurMousePos;


    [Header("Data")]
    public Dictionary<string, Vector3> Lst_Position = new Dictionary<string, Vector3>();
    public Dictionary<string, Vector3> Lst_Angle = new Dictionary<string, Vector3>();


    public GameObject MCamera { get { return MainCamera; } }

    private void Awake()
    {
        if (MainCamera == null)
        {
            Debug.LogError("카메라가 설정되지 않았습니다.");
        }
        CameraComponent = MainCamera.GetComponent<Camera>();
        // SetCameraData uses Dictionary.Add, which throws on keys already present, so the tables
        // can be filled only once per instance.
        SetCameraData();
    }

    private void Update()
    {
        // The mouse position must be updated before _mouseCheck so the rotation delta covers only
        // the movement since the previous frame.
        _updateMouePosition();
        _mouseCheck();
        _keyCheck();
    }

    private void _updateMouePosition()
    {
        PreMousePos = CurMousePos;
        CurMousePos = Input.mousePosition;
    }


    /// <summary>
    /// At most one horizontal branch runs per frame. Diagonal pairs are tested before single keys,
    /// so W+A wins over W alone, and with W and S both held W wins. Q/E is tested separately, so it
    /// combines with horizontal movement; Q wins if both are held.
    /// </summary>
    private void _keyCheck()
    {
        if (Input.GetKey(KeyCode.W) && Input.GetKey(KeyCode.A))
        {
            // Dividing by √2 and normalizing keep diagonal speed equal to straight speed: forward
            // (0,0,1) minus right (1,0,0) gives about (-0.707,0,0.707), length 1. With MoveSpeed 5
            // and deltaTime 0.02 the camera moves 0.1 units this frame.
            Vector3 vec = (MCamera.transform.forward - MCamera.transform.right) / Mathf.Sqrt(2);
            vec.Normalize();
            vec = vec * Time.deltaTime * MoveSpeed;
            MCamera.transform.position += vec;
        }
        else if (Input.GetKey(KeyCode.W) && Input.GetKey(KeyCode.D))
        {
            Vector3 vec = (MCamera.transform.forward + MCamera.transform.right) / Mathf.Sqrt(2);
            vec.Normalize();
            vec = vec * Time.deltaTime * MoveSpeed;
            MCamera.transform.position += vec;
        }
        else if (Input.GetKey(KeyCode.S) && Input.GetKey(KeyCode.A))
        {
            Vector3 vec = (-MCamera.transform.forward - MCamera.transform.right) / Mathf.Sqrt(2);
            vec.Normalize();
            vec = vec * Time.deltaTime * MoveSpeed;
            MCamera.transform.position += vec;
        }
        else if (Input.GetKey(KeyCode.S) && Input.GetKey(KeyCode.D))
        {
            Vector3 vec = (-MCamera.transform.forward + MCamera.transform.right) / Mathf.Sqrt(2);
            vec.Normalize();
            vec = vec * Time.deltaTime * MoveSpeed;
            MCamera.transform.position += vec;
        }
        else if (Input.GetKey(KeyCode.W))
        {
            Vector3 vec = MCamera.transform.forward;
            vec = vec * Time.deltaTime * MoveSpeed;
            MCamera.transform.position += vec;
        }
        else if (Input.GetKey(KeyCode.A))
        {
            Vector3 vec = -MCamera.transform.right;
            vec = vec * Time.deltaTime * MoveSpeed;
            MCamera.transform.position += vec;
        }
        else if (Input.GetKey(KeyCode.S))
        {
            Vector3 vec = -MCamera.transform.forward;
            vec = vec * Time.deltaTime * MoveSpeed;
            MCamera.transform.position += vec;
        }
        else if (Input.GetKey(KeyCode.D))
        {
            Vector3 vec = MCamera.transform.right;
            vec = vec * Time.deltaTime * MoveSpeed;
            MCamera.transform.position += vec;
        }

        if (Input.GetKey(KeyCode.Q))
        {
            // Moves along the camera's own up axis, so a pitched camera rises at an angle rather
            // than straight up.
            Vector3 vec = MCamera.transform.up;
            vec = vec * Time.deltaTime * MoveSpeed;
            MCamera.transform.position += vec;
            return;
        }
        else if (Input.GetKey(KeyCode.E))
        {
            Vector3 vec = -MCamera.transform.up;
            vec = vec * Time.deltaTime * MoveSpeed;
            MCamera.transform.position += vec;
            return;
        }
    }

    private void _mouseCheck()
    {
        if (Input.GetKey(KeyCode.Mouse1))
        {
            Vector2 vec = CurMousePos - PreMousePos;
            // Horizontal drag turns yaw and vertical drag turns pitch, scaled by frame time: a
            // 10-pixel rightward drag at deltaTime 0.02 and RotationSpeed 5 adds 1 degree of yaw.
            float fRotationY = vec.x * Time.deltaTime * RotationSpeed;
            float fRotationX = vec.y * Time.deltaTime * RotationSpeed;

            Vector3 vecCurCameraRotation = MCamera.transform.rotation.eulerAngles;
            // Pitch is subtracted so that dragging upward tilts the view up, and roll is forced to
            // 0 on every update so the horizon stays level.
            MCamera.transform.rotation = Quaternion.Euler(vecCurCameraRotation.x - fRotationX, vecCurCameraRotation.y + fRotationY, 0);
        }

        if (Input.GetKey(KeyCode.LeftShift))
        {
            Camera componet = CameraComponent;

            Vector2 vec = Input.mouseScrollDelta;
            // Each scroll step changes the field of view by 3 degrees, and the result is then
            // clamped to 20..100; for example, 98 plus one step gives 101, which is stored as 100.
            componet.fieldOfView += vec.y * 3;
            if (componet.fieldOfView > 100)
            {
                componet.fieldOfView = 100;
                return;
            }
            else if (componet.fieldOfView < 20)
            {
                componet.fieldOfView = 20;
                return;
            }
        }
    }

    /// <summary>
    /// An empty name does nothing; otherwise the current pose is logged before the preset is
    /// applied. Position and rotation are looked up independently, so a name present in only one
    /// table changes only that part and logs "No Data" for the other.
    /// </summary>
    public void SetCameraTransform(string name)
    {
        if (name == "")
        {
            return;
        }

        // 개발 디버그
        Debug.LogFormat("C H E C K  -  {0}", name);
        Debug.LogFormat("PositionCheck : {0}", MainCamera.transform.position);
        Debug.LogFormat("AngleCheck : {0}", MainCamera.transform.rotation.eulerAngles);
        // 개발 디버그

        SetCameraPosition(name);
        SetCameraRotation(name);
    }

    void SetCameraPosition(string name)
    {
        if (Lst_Position.ContainsKey(name) == false)
        {
            Debug.LogFormat("No Data  :  {0}", name);
            return;
        }

        MainCamera.transform.position = Lst_Position[name];
    }
    void SetCameraRotation(string name)
    {
        if (Lst_Angle.ContainsKey(name) == false)
        {
            Debug.LogFormat("No Data  :  {0}", name);
            return;
        }

        // Stored angles are Euler degrees in x, y, z order, so 354 on x is a pitch of -6 degrees.
        MainCamera.transform.rotation = Quaternion.Euler(Lst_Angle[name]);
    }

    /// <summary>
    /// Every key is distinct, which Add requires. Several names share identical poses, such as the
    /// three NightmareBeetle entries and the GhostLady and DarkKnight variants.
    /// </summary>
    public void SetCameraData()
    {
        Lst_Position.Add("1.Crusader", new Vector3(-1.0f, 1.7f, -2.5f));
        Lst_Angle.Add("1.Crusader", new Vector3(8.3f, 25f, 0.0f));

        Lst_Position.Add("2.VampireQueen", new Vector3(0.0f, 1.7f, -2.65f));
        Lst_Angle.Add("2.VampireQueen", new Vector3(12f, 0f, 0.0f));

        Lst_Position.Add("3.OldVampire", new Vector3(-1.3f, 1.8f, 3.3f));
        Lst_Angle.Add("3.OldVampire", new Vector3(5.9f, 161.3f, 0.0f));

        Lst_Position.Add("4.Necromancer", new Vector3(-1.5f, 1.5f, -1.6f));
        Lst_Angle.Add("4.Necromancer", new Vector3(12f, 38.5f, 0.0f));

        Lst_Position.Add("5.DemonDragon", new Vector3(1.5f, 3.0f, -4.0f));
        Lst_Angle.Add("5.DemonDragon", new Vector3(10f, 341f, 0f));

        Lst_Position.Add("6.Griffon", new Vector3(-3.0f, 3.0f, 4.7f));
        Lst_Angle.Add("6.Griffon", new Vector3(11f, 152f, 0));

        Lst_Position.Add("7.OakTree", new Vector3(-1.3f, 4.4f, 8.0f));
        Lst_Angle.Add("7.OakTree", new Vector3(6f, 170f, 0f));

        Lst_Position.Add("8.Saurus", new Vector3(-6.9f, 15f, 26.0f));
        Lst_Angle.Add("8.Saurus", new Vector3(7f, 164f, 0));

        Lst_Position.Add("9.Titan", new Vector3(0.0f, 4f, 12.5f));
        Lst_Angle.Add("9.Titan", new Vector3(354f, 180.5f, 0f));

        Lst_Position.Add("10.Dragon", new Vector3(-2.5f, 2f, -8.0f));
        Lst_Angle.Add("10.Dragon", new Vector3(3f, 20f, 0));

        Lst_Position.Add("11.FlyingBeetle", new Vector3(1.1f, 3.6f, -3f));
        Lst_Angle.Add("11.FlyingBeetle", new Vector3(25f, 340f, 0f));

        Lst_Position.Add("12_1.NightmareBeetle", new Vector3(1.7f, 2.6f, -2.7f));
        Lst_Angle.Add("12_1.NightmareBeetle", new Vector3(20f, 336f, 0));

        Lst_Position.Add("12_2.NightmareBeetle", new Vector3(1.7f, 2.6f, -2.7f));
        Lst_Angle.Add("12_2.NightmareBeetle", new Vector3(20f, 336f, 0));

        Lst_Position.Add("12_3.NightmareBeetle", new Vector3(1.7f, 2.6f, -2.7f));
        Lst_Angle.Add("12_3.NightmareBeetle", new Vector3(20f, 336f, 0));

        Lst_Position.Add("13.NightmareBug", new Vector3(3.5f, 3.6f, -5.6f));
        Lst_Angle.Add("13.NightmareBug", new Vector3(19f, 329f, 0));

        Lst_Position.Add("14.OrkHammer", new Vector3(-1.6f, 1.85f, -2.5f));
        Lst_Angle.Add("14.OrkHammer", new Vector3(8f, 25f, 0));

        Lst_Position.Add("15.Troll", new Vector3(0.0f, 1.75f, 5.0f));
        Lst_Angle.Add("15.Troll", new Vector3(0f, 180f, 0));

        Lst_Position.Add("16.PlainsDragon", new Vector3(-3.5f, 2.5f, 9.0f));
        Lst_Angle.Add("16.PlainsDragon", new Vector3(350f, 160f, 0));

        Lst_Position.Add("17.GhostLady_Ver1", new Vector3(0.6f, 1.5f, -2.0f));
        Lst_Angle.Add("17.GhostLady_Ver1", new Vector3(8.3f, 340f, 0f));

        Lst_Position.Add("18.GhostLady_Ver2", new Vector3(0.6f, 1.5f, -2.0f));
        Lst_Angle.Add("18.GhostLady_Ver2", new Vector3(8.3f, 340f, 0f));

        Lst_Position.Add("19.GhostLady_Ver3", new Vector3(0.6f, 1.5f, -2.0f));
        Lst_Angle.Add("19.GhostLady_Ver3", new Vector3(8.3f, 340f, 0f));

        Lst_Position.Add("20.GhostLady_Ver4", new Vector3(0.6f, 1.5f, -2.0f));
        Lst_Angle.Add("20.GhostLady_Ver4", new Vector3(8.3f, 340f, 0f));

        Lst_Position.Add("21.DarkKnight_Ver1", new Vector3(2.25f, 1.75f, -0.5f));
        Lst_Angle.Add("21.DarkKnight_Ver1", new Vector3(15f, 280f, 0f));

        Lst_Position.Add("22.DarkKnight_Ver2", new Vector3(2.25f, 1.75f, -0.5f));
        Lst_Angle.Add("22.DarkKnight_Ver2", new Vector3(15f, 280f, 0f));

        Lst_Position.Add("23.DarkKnight_Ver3", new Vector3(2.25f, 1.75f, -0.5f));
        Lst_Angle.Add("23.DarkKnight_Ver3", new Vector3(15f, 280f, 0f));

        Lst_Position.Add("24.DarkKnight_Ver4", new Vector3(2.25f, 1.75f, -0.5f));
        Lst_Angle.Add("24.DarkKnight_Ver4", new Vector3(15f, 280f, 0f));

        Lst_Position.Add("25.DarkKnight_Ver5", new Vector3(2.25f, 1.75f, -0.5f));
        Lst_Angle.Add("25.DarkKnight_Ver5", new Vector3(15f, 280f, 0f));
    }
}
