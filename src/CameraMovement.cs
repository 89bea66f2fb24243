/*
 * Moves and rotates a free-flying camera from keyboard and mouse, and teleports it over the
 * terrain. The terrain's size and height scale are read from the GenerisiTeren object. Escape
 * stops mouse-look and movement, and Return resumes them. Number keys jump to the terrain's
 * corners or centre.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour
{
    public bool Pokreni = true;
    private float Senzitivnost = .25f;
    /// <summary>
    /// Holds the mouse position from the previous fixed step; FixedUpdate briefly reuses it for the
    /// delta and the new angles.
    /// </summary>
    private Vector3 poslednjaPozMisa = new Vector3(255f, 255f, 255f);
    public Camera Kamera;

    private int dimenzija;
    private float skala;

    private void Awake()
    {
        dimenzija = GameObject.Find("GenerisiTeren").GetComponent<GenerisiTeren>().dimenzija;
        skala = GameObject.Find("GenerisiTeren").GetComponent<GenerisiTeren>().skala;
        poslednjaPozMisa = Input.mousePosition;
    }

    private void Update()
    {
        if (Input.GetKey(KeyCode.Escape))
        {
            Pokreni = false;
            Cursor.visible = true;
        }

        if (Input.GetKey(KeyCode.Return))
        {
            Pokreni = true;
            Cursor.visible = false;
            // Resetting the stored position keeps the mouse movement made while paused from
            // turning the camera in one jump.
            poslednjaPozMisa = Input.mousePosition;
        }
        if (Input.GetKey("1")) {
            // All jump targets sit 50 units above skala. Key 5 uses integer division, so dimenzija
            // 101 gives 50.
            this.transform.position = new Vector3(0, skala + 50, 0);
        }
        if (Input.GetKey("2")) {
            this.transform.position = new Vector3(dimenzija, skala + 50, 0);
        }
        if (Input.GetKey("3")) {
            this.transform.position = new Vector3(dimenzija, skala + 50, dimenzija);
        }
        if (Input.GetKey("4")) {
            this.transform.position = new Vector3(0, skala + 50, dimenzija);
        }
        if (Input.GetKey("5")) {
            this.transform.position = new Vector3(dimenzija / 2, skala + 50, dimenzija / 2);
        }
        if (Input.GetKey(KeyCode.Plus)) {
            // The change is applied on every frame the key is held, and Minus has no lower bound.
            Kamera.farClipPlane += 50f;
        }
        if (Input.GetKey(KeyCode.Equals)) {
            Kamera.farClipPlane += 50f;
        }
        if (Input.GetKey(KeyCode.Minus)) {
            Kamera.farClipPlane -= 50f;
        }

    }


    /// <summary>
    /// Repeats the lookup in Awake, so the jump targets follow a later change in terrain size or
    /// scale.
    /// </summary>
    public void OsveziParametre() {
        dimenzija = GameObject.Find("GenerisiTeren").GetComponent<GenerisiTeren>().dimenzija;
        skala = GameObject.Find("GenerisiTeren").GetComponent<GenerisiTeren>().skala;
    }
    private void FixedUpdate()
    {
        if (Pokreni)
        {

            Vector3 p = GetBaseInput();
            
            // Translate moves in the camera's local axes, so W always goes the way the camera
            // faces.
            Kamera.transform.Translate(p);
            poslednjaPozMisa = Input.mousePosition - poslednjaPozMisa;
            // Vertical mouse motion becomes pitch and horizontal motion becomes yaw, both scaled
            // by 0.25. Moving 40 pixels right turns the camera 10 degrees.
            poslednjaPozMisa = new Vector3(-poslednjaPozMisa.y * Senzitivnost, poslednjaPozMisa.x * Senzitivnost, 0);
            // The z angle is forced to 0 so the camera never rolls.
            poslednjaPozMisa = new Vector3(transform.eulerAngles.x + poslednjaPozMisa.x, transform.eulerAngles.y + poslednjaPozMisa.y, 0);
            transform.eulerAngles = poslednjaPozMisa;
            poslednjaPozMisa = Input.mousePosition;
            Cursor.visible = false;
        }
    }
    /// <summary>
    /// Opposite keys cancel out, and diagonals are not normalized: W+D gives (0.5, 0, 0.5) per
    /// fixed step.
    /// </summary>
    private Vector3 GetBaseInput()
    { //returns the basic values, if it's 0 than it's not active.
        Vector3 newPosition = new Vector3();
        if (Input.GetKey(KeyCode.W))
        {
            newPosition += new Vector3(0, 0, .5f);
        }
        if (Input.GetKey(KeyCode.S))
        {
            newPosition += new Vector3(0, 0, -.5f);
        }
        if (Input.GetKey(KeyCode.A))
        {
            newPosition += new Vector3(-.5f, 0, 0);
        }
        if (Input.GetKey(KeyCode.D))
        {
            newPosition += new Vector3(.5f, 0, 0);
        }
        return newPosition;
    }
}
