/*
 * Runs a peek-and-quiz loop around a watcher object that faces the player. Each frame Update
 * refreshes the score and remaining-peek texts and tests whether the player lies in front of this
 * object, which drains or refills the detection meter. It also handles the E (peek) and F
 * (question panels) keys, then freezes time and shows the game-over object when the tagged meter
 * falls to 0.1 or every question has been answered. Answer buttons call TurnButtonToGreen, which
 * locks that question's group and scores correct picks, and Start must run first because it finds
 * every UI object and button by tag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;
public class AISensor : MonoBehaviour

{
    public float distance = 10;
    public float angle = 30;
    public float height = 1.0f;
    public Color meshColor = Color.red;
    public LayerMask layers;
    /// <summary>
    /// Scans per second; Start and OnValidate turn it into scanInterval, e.g. 30 gives 1/30 s.
    /// </summary>
    public int scanFrequency = 30;
    public List<GameObject> Objects = new List<GameObject>();
    Collider[] colliders = new Collider[50];
    private Mesh mesh;
    private int count;
    private float scanInterval;
    private float scanTimer;
    [SerializeField] private GameObject playerObject;
    private bool _isPlayerInSight;
    /// <summary>
    /// Meter value on a 0 to 100 scale, shown on detectBar as detectAmount / 100; Detection lowers
    /// it while peeking in sight and UnDetection raises it.
    /// </summary>
    public float detectAmount = 100.0f;
    public Image detectBar;
    public Image pikabu;
    public bool isPeeking;
    public Image taggedDetectBar;
    public GameObject gameOver;
    /// <summary>
    /// Number of E releases so far; Update shows 3 minus this as the remaining peeks and allows a
    /// new peek only while it is below 3.
    /// </summary>
    public float lookCount;
    public TextMeshProUGUI lookCountText;
    public float lookRights;
    /// <summary>
    /// Turn speed for TurnToPlayer, multiplied by frame time there.
    /// </summary>
    [SerializeField] private float strength;
    private Transform playerTransform;
    private Transform watcherTransform;
    public Image fillPanel;
    public GameObject[] questionPanels;
    public Button correctAnswerButton1;
    public Button correctAnswerButton2;
    public Button correctAnswerButton3;
    public Button correctAnswerButton4;
    public Button correctAnswerButton5;
    public Button correctAnswerButton6;
    public Button correctAnswerButton7;
    public Button correctAnswerButton8;
    public Button correctAnswerButton9;
    public Button correctAnswerButton10;
    public GameObject[] WrongAnswers1;
    public GameObject[] WrongAnswers2;
    public GameObject[] WrongAnswers3;
    public GameObject[] WrongAnswers4;
    public GameObject[] WrongAnswers5;
    public GameObject[] WrongAnswers6;
    public GameObject[] WrongAnswers7;
    public GameObject[] WrongAnswers8;
    public GameObject[] WrongAnswers9;
    public GameObject[] WrongAnswers10;
    /// <summary>
    /// Score shown by Update; each correct answer adds 10.
    /// </summary>
    public float points = 0;
    public AudioSource gameMusic;
    public float buttonDisabledCount = 0;
    public TextMeshProUGUI pointText; 

    /// <summary>
    /// Tag lookups only find active objects, so the game-over object and the question panels must
    /// be active in the scene when this runs; they are hidden only after being found.
    /// </summary>
    void Start()
    {
        // Time.timeScale is global and survives SceneManager.LoadScene, so after a game over sets
        // it to 0, a Restart would stay frozen without this reset.
        Time.timeScale = 1;
        scanInterval = 1.0f / scanFrequency;
        pikabu = GameObject.FindGameObjectWithTag("Pikabu").GetComponent<Image>();
        gameMusic = GameObject.FindGameObjectWithTag("GameMusic").GetComponent<AudioSource>();
        taggedDetectBar = GameObject.FindGameObjectWithTag("Detect").GetComponent<Image>();
        gameOver = GameObject.FindGameObjectWithTag("GameOver");
        lookCountText = GameObject.FindGameObjectWithTag("LookCount").GetComponent<TextMeshProUGUI>();
        pointText = GameObject.FindGameObjectWithTag("PointText").GetComponent<TextMeshProUGUI>();
        playerTransform = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
        watcherTransform = GameObject.FindGameObjectWithTag("Watcher").GetComponent<Transform>();
        fillPanel = GameObject.FindGameObjectWithTag("FillPanel").GetComponent<Image>();
        // Every object tagged QuestionPanel is collected, so Fill and StopFill show or hide all of
        // them together.
        questionPanels = GameObject.FindGameObjectsWithTag("QuestionPanel");
        // Each CorrectAnswerButtonN tag must match one active object with a Button; the
        // WrongAnswersN tags below may match several objects, which together with correct button N
        // form question N's group.
        correctAnswerButton1 = GameObject.FindGameObjectWithTag("CorrectAnswerButton1").GetComponent<Button>();
        correctAnswerButton2 = GameObject.FindGameObjectWithTag("CorrectAnswerButton2").GetComponent<Button>();
        correctAnswerButton3 = GameObject.FindGameObjectWithTag("CorrectAnswerButton3").GetComponent<Button>();
        correctAnswerButton4 = GameObject.FindGameObjectWithTag("CorrectAnswerButton4").GetComponent<Button>();
        correctAnswerButton5 = GameObject.FindGameObjectWithTag("CorrectAnswerButton5").GetComponent<Button>();
        correctAnswerButton6 = GameObject.FindGameObjectWithTag("CorrectAnswerButton6").GetComponent<Button>();
        correctAnswerButton7 = GameObject.FindGameObjectWithTag("CorrectAnswerButton7").GetComponent<Button>();
        correctAnswerButton8 = GameObject.FindGameObjectWithTag("CorrectAnswerButton8").GetComponent<Button>();
        correctAnswerButton9 = GameObject.FindGameObjectWithTag("CorrectAnswerButton9").GetComponent<Button>();
        correctAnswerButton10 = GameObject.FindGameObjectWithTag("CorrectAnswerButton10").GetComponent<Button>();
        WrongAnswers1 = GameObject.FindGameObjectsWithTag("WrongAnswers1");
        WrongAnswers2 = GameObject.FindGameObjectsWithTag("WrongAnswers2");
        WrongAnswers3 = GameObject.FindGameObjectsWithTag("WrongAnswers3");
        WrongAnswers4 = GameObject.FindGameObjectsWithTag("WrongAnswers4");
        WrongAnswers5 = GameObject.FindGameObjectsWithTag("WrongAnswers5");        
        WrongAnswers6 = GameObject.FindGameObjectsWithTag("WrongAnswers6");
        WrongAnswers7 = GameObject.FindGameObjectsWithTag("WrongAnswers7");
        WrongAnswers8 = GameObject.FindGameObjectsWithTag("WrongAnswers8");
        WrongAnswers9 = GameObject.FindGameObjectsWithTag("WrongAnswers9");
        WrongAnswers10 = GameObject.FindGameObjectsWithTag("WrongAnswers10");
        gameOver.SetActive(false);
        pikabu.enabled = false;
        fillPanel.enabled = false;
        foreach (GameObject n in questionPanels)
        {
            n.SetActive(false);
        }
        lookCount = 0;
        points = 0;
        

    }

    private void Update()
{
    pointText.text = points.ToString() + "   Points";
    
        // The three branches print 3 minus lookCount: 0 shows 3, 1 shows 2, 2 shows 1; from 3 on
        // the text says no peeks are left.
        if (lookCount == 0)
        {
            lookCountText.text = "Peek Count = " + (lookCount + 3).ToString();
        }
        else if (lookCount == 1)
        {
            lookCountText.text = "Peek Count = " + (lookCount + 1).ToString();
        }
        else if (lookCount == 2)
        {
            lookCountText.text = "Peek Count = " + (lookCount - 1).ToString();
        }
        else
        {
            lookCountText.text = "You can't peek anymore";
        }
        // The sight test runs every frame whatever the key state: in sight it calls Detection,
        // which drains only while isPeeking, and out of sight the meter always refills.
        _isPlayerInSight = IsInSight(playerObject);
        if (_isPlayerInSight)
        {
            Detection(0.7f);
        }
        else
        {
            UnDetection(0.5f);
        }
    

        if (Input.GetKeyDown(KeyCode.E))
        {
        // A peek starts only while fewer than three have been used; TurnToPlayer runs just on this
        // key-down frame, so the watcher takes one interpolation step toward the player per press.
        if (lookCount < 3)
        {
            Peek();
                isPeeking = true;
                TurnToPlayer(watcherTransform, playerTransform, strength);
        }
        
    }
    if (Input.GetKeyUp(KeyCode.E))
    {
            // Counted on every release, including releases of a press that was refused, so
            // lookCount can rise past 3.
            lookCount++;
            StopPeek();
        isPeeking = false;
    }
    if (Input.GetKeyDown(KeyCode.F))
    {
            // Opening the questions ends peeking, so Detection stops draining while the panels are
            // shown.
            isPeeking = false;
            Fill();
    }
    if (Input.GetKeyUp(KeyCode.F))
    {
            StopFill();
    }
    // Reads the Image found by the Detect tag, not the inspector-assigned detectBar; with
    // timeScale at 0 scaled time halts, and this check repeats every frame while the condition
    // holds.
    if (taggedDetectBar.fillAmount <= 0.1f)
    {
        

        Time.timeScale = 0;
        gameOver.SetActive(true);

    }
        // Becomes true once an answer has been picked for all ten questions, since
        // MakeOtherButtonsDisabled locks the correct button of whichever group was clicked.
        if (IsAllButtonsDisabled())
        {
            Time.timeScale = 0;
            gameOver.SetActive(true);
        }

    }

    /// <summary>
    /// Lowers the meter by a fixed amount per frame, only while peeking and without clamping; at
    /// 0.7 per frame a full meter of 100 reaches 10 (fill 0.1) after about 129 frames, so the drain
    /// speed follows the frame rate.
    /// </summary>
    public void Detection(float detect)
    {
        if (isPeeking)
        {
            detectAmount -= detect;

            detectBar.fillAmount = detectAmount / 100;
            
        }

    }
    /// <summary>
    /// Raises the meter by a fixed amount each frame; at 0.5 per frame an empty meter refills in
    /// 200 frames.
    /// </summary>
    public void UnDetection(float undetectAmount)
    {
        detectAmount += undetectAmount;

        // Ограничиваем значение detectAmount в пределах от 0 до 100
        detectAmount = Mathf.Clamp(detectAmount, 0, 100);

        // Обновляем состояние детектора
        detectBar.fillAmount = detectAmount / 100;
    }

    /// <summary>
    /// True when the direction to obj is within about 41 degrees of this object's forward axis
    /// (cosine above 0.75), at any distance and height; the angle, distance and layers fields take
    /// no part, and playerObject must be assigned in the inspector.
    /// </summary>
    public bool IsInSight(GameObject obj)
    {
       
            Vector3 origin = transform.position;
            Vector3 dest = obj.transform.position;
            Vector3 direction = dest - origin;

        if (Vector3.Dot(direction.normalized, transform.forward) > 0.75f)
        {
            return true;

        }
        return false;
     }
    /// <summary>
    /// Loads the scene by name, so SampleScene must be in the build settings; its Start then resets
    /// timeScale, the peek count and the points.
    /// </summary>
    public void Restart()
    {
        SceneManager.LoadScene("SampleScene");
        
    }
    /// <summary>
    /// Has no effect when running in the editor; only a built player exits.
    /// </summary>
    public void Quit()
    {
        Application.Quit();
    }
   public void Peek()
    {
        pikabu.enabled = true;

    }
    public void Fill()
    {
            
            fillPanel.enabled = true;
            
            foreach (GameObject n in questionPanels)
            {
                n.SetActive(true);
            }
        
        
    }
   public void StopMusic()
    {
        // Disabling the AudioSource component stops its playback.
        gameMusic.enabled = false;

    }
    /// <summary>
    /// Click handler for any answer button: it first locks the clicked button's whole question
    /// group, then colors the button green and adds 10 points if it is one of the ten correct
    /// buttons, otherwise red. Since non-interactable buttons raise no clicks, a question can score
    /// only once.
    /// </summary>
    public void TurnButtonToGreen(Button button)
    {
        MakeOtherButtonsDisabled(button);
        if (button == correctAnswerButton1 || button == correctAnswerButton2 || button == correctAnswerButton3 || button == correctAnswerButton4
            || button == correctAnswerButton5 || button == correctAnswerButton6 || button == correctAnswerButton7 || button == correctAnswerButton8 || button == correctAnswerButton9
        || button == correctAnswerButton10)
        {
            button.GetComponent<Image>().color = Color.green;
            points += 10;
        }
        else
        {
            button.GetComponent<Image>().color = Color.red;
        }
    }
    /// <summary>
    /// Every element must carry a Button component, or GetComponent returns null and setting
    /// interactable fails.
    /// </summary>
    public void DisableButton(GameObject[] buttons)
    {
        foreach(GameObject g in buttons)
        {
            g.GetComponent<Button>().interactable = false;
        }
    }
    /// <summary>
    /// Finds question N when the button is correct button N or carries the WrongAnswersN tag, then
    /// locks that group's wrong and correct buttons. All ten tests run independently; a button
    /// matching none changes nothing.
    /// </summary>
    public void MakeOtherButtonsDisabled(Button button)
    {
        if (button == correctAnswerButton1 || button.tag == "WrongAnswers1")
        {
            DisableButton(WrongAnswers1);
            correctAnswerButton1.interactable = false;
        }
        if (button == correctAnswerButton2 || button.tag == "WrongAnswers2")
        {
            DisableButton(WrongAnswers2);
            correctAnswerButton2.interactable = false;
        }
        if (button == correctAnswerButton3 || button.tag == "WrongAnswers3")
        {
            DisableButton(WrongAnswers3);
            correctAnswerButton3.interactable = false;
        }
        if (button == correctAnswerButton4 || button.tag == "WrongAnswers4")
        {
            DisableButton(WrongAnswers4);
            correctAnswerButton4.interactable = false;
        }
        if (button == correctAnswerButton5 || button.tag == "WrongAnswers5")
        {
            DisableButton(WrongAnswers5);
            correctAnswerButton5.interactable = false;
        }
        if (button == correctAnswerButton6 || button.tag == "WrongAnswers6")
        {
            DisableButton(WrongAnswers6);
            correctAnswerButton6.interactable = false;
        }
        if (button == correctAnswerButton7 || button.tag == "WrongAnswers7")
        {
            DisableButton(WrongAnswers7);
            correctAnswerButton7.interactable = false;
        }
        if (button == correctAnswerButton8 || button.tag == "WrongAnswers8")
        {
            DisableButton(WrongAnswers8);
            correctAnswerButton8.interactable = false;
        }
        if (button == correctAnswerButton9 || button.tag == "WrongAnswers9")
        {
            DisableButton(WrongAnswers9);
            correctAnswerButton9.interactable = false;
        }
        if (button == correctAnswerButton10 || button.tag == "WrongAnswers10")
        {
            DisableButton(WrongAnswers10);
            correctAnswerButton10.interactable = false;
        }
             
    }
   /// <summary>
   /// Checks only the ten correct buttons, because clicking any button of a group also locks that
   /// group's correct button.
   /// </summary>
   public bool IsAllButtonsDisabled()
   {
        if (correctAnswerButton1.interactable == false && correctAnswerButton2.interactable == false && correctAnswerButton3.interactable == false && correctAnswerButton4.interactable == false && correctAnswerButton5.interactable == false
            && correctAnswerButton6.interactable == false && correctAnswerButton7.interactable == false && correctAnswerButton8.interactable == false && correctAnswerButton9.interactable == false && correctAnswerButton10.interactable == false)
        {
            return true;
        }
        else
            return false;
   }
  /// <summary>
  /// Rotates this object's own transform toward the player's position by Lerp. The fraction is the
  /// strength field times frame time, capped at 1, and replaces the str argument: strength 5 at
  /// 0.02 s per frame gives 0.1, a tenth of the remaining turn.
  /// </summary>
  public void TurnToPlayer(Transform watcherObject, Transform playerObject, float str)
    {
        Quaternion lookRotation = Quaternion.LookRotation(playerObject.position - this.transform.position);

        str = Mathf.Min(strength * Time.deltaTime, 1f);

        // Используем метод Lerp для интерполяции между направлениями
        this.transform.rotation = Quaternion.Lerp(this.transform.rotation, lookRotation, str);
    }
    public void StopPeek()
    {
        pikabu.enabled = false;

    }
    public void StopFill()

    {
        
            fillPanel.enabled = false;     
            
            foreach (GameObject n in questionPanels)
            {
                n.SetActive(false);
            }
        
    }
    /// <summary>
    /// Builds a wedge spanning minus angle to plus angle around forward, reaching distance out and
    /// height up; the vertices are not shared, so RecalculateNormals gives each triangle its own
    /// flat normal.
    /// </summary>
    Mesh CreateWedgeMesh()
    {
        Mesh mesh = new Mesh();

        int segments = 10;
        // Two triangles for each flat side, plus four per arc segment (two on the curved face, one
        // on top, one on the bottom): 10 segments give 40 + 2 + 2 = 44 triangles and 132 vertices.
        int numTriangles = (segments * 4) + 2 + 2;
        int numVertices = numTriangles * 3;

        Vector3[] vertices = new Vector3[numVertices];
        int[] triangles = new int[numVertices];

        Vector3 bottomCenter = Vector3.zero;
        Vector3 bottomLeft = Quaternion.Euler(0, -angle, 0) * Vector3.forward * distance;
        Vector3 bottomRight = Quaternion.Euler(0, angle, 0) * Vector3.forward * distance;

        Vector3 topCenter = bottomCenter + Vector3.up * height;
        Vector3 topLeft = bottomLeft + Vector3.up * height;
        Vector3 topRight = bottomRight + Vector3.up * height;

        int vert = 0;
        //left
        vertices[vert++] = bottomCenter;
        vertices[vert++] = bottomLeft;
        vertices[vert++] = topLeft;

        vertices[vert++] = topLeft;
        vertices[vert++] = topCenter;
        vertices[vert++] = bottomCenter;
        //right
        vertices[vert++] = bottomCenter;
        vertices[vert++] = topCenter;
        vertices[vert++] = topRight;

        vertices[vert++] = topRight;
        vertices[vert++] = bottomRight;
        vertices[vert++] = bottomCenter;

        // The arc is cut into equal slices; with angle 30 the span is 60 degrees, so each of the
        // 10 slices covers 6 degrees.
        float currentAngle = -angle;
        float deltaAngle = (angle * 2) / segments;
        
        for(int i = 0; i < segments; ++i)
        {
            bottomLeft = Quaternion.Euler(0, currentAngle, 0) * Vector3.forward * distance;
            bottomRight = Quaternion.Euler(0, currentAngle + deltaAngle, 0) * Vector3.forward * distance;
        

        topRight = bottomRight + Vector3.up * height;
        topLeft = bottomLeft + Vector3.up * height;
            vertices[vert++] = bottomLeft;
            vertices[vert++] = bottomRight;
            vertices[vert++] = topRight;
            vertices[vert++] = topRight;
            vertices[vert++] = topLeft;
            vertices[vert++] = bottomLeft;

            //top
            vertices[vert++] = topCenter;
            vertices[vert++] = topLeft;
            vertices[vert++] = topRight;

            //bottom
            vertices[vert++] = bottomCenter;
            vertices[vert++] = bottomRight;
            vertices[vert++] = bottomLeft;

            currentAngle += deltaAngle;
        }

        // Indices simply follow vertex order, so the order within each vertex triple above sets
        // the winding and thus which way each face points.
        for(int i = 0; i < numVertices; ++i)
        {
            triangles[i] = i;
        }

        mesh.vertices = vertices;
        mesh.triangles = triangles;
        mesh.RecalculateNormals();

        return mesh;
    }
    /// <summary>
    /// Runs in the editor when inspector values change and rebuilds the wedge from the current
    /// angle, distance and height. A scanFrequency of 0 gives an infinite interval through float
    /// division, not an error.
    /// </summary>
    void OnValidate()
    {
        mesh = CreateWedgeMesh();
        scanInterval = 1.0f / scanFrequency;
    }
    /// <summary>
    /// _isPlayerInSight is set only in Update, so outside play mode the line keeps its last value,
    /// green before the first check.
    /// </summary>
    private void OnDrawGizmos()
    {
        if(playerObject != null)
        {
            Gizmos.color = _isPlayerInSight ? Color.red : Color.green;
            Gizmos.DrawLine(transform.position, playerObject.transform.position);

        }
    }
}
