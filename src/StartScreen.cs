/*
 * Runs a three-entry main menu with start, credits and quit. A selector eases each frame toward
 * the transform of the current entry. The confirm button acts on that entry. The move axis steps
 * between the entries, with a delay before the next step.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class StartScreen : MonoBehaviour
{
    /// <summary>
    /// Share of the remaining distance covered per frame, not per second: at 0.1 the selector
    /// covers 10% of the gap each frame.
    /// </summary>
    public float lerpSpeed = 0.1f;
    //Level zum laden
    public string startLevel;
    //Positionen des Selctors
    public Transform startGame;
    public Transform credits;
    public Transform quit;
    public Transform currentTransform;
    //Gameobject das Lerpt
    public GameObject selector;
    //INPUT
    public string confirmInput;
    public string moveAxis;
    //Delay bis man sich wieder bewegen kann
    public float moveDelay = 0.5f;
    private float _delayTimer;
    public GameObject menuSwichSound;
    public GameObject creditsObject;
    void Start()
    {
        // The menu always opens on the start entry.
        currentTransform = startGame;
    }
    void Update()
    {
        selector.transform.position = Vector3.Lerp(selector.transform.position, currentTransform.position, lerpSpeed);

        if(Input.GetButtonDown(confirmInput))
        {
            Confirm();
        }

        // Counts down to zero and stays there; axis movement is accepted only at zero, so holding
        // the axis steps once per moveDelay.
        _delayTimer = Mathf.Clamp(_delayTimer - Time.deltaTime, 0, moveDelay);
        if (_delayTimer == 0)
        {
            // A positive axis steps toward quit, a negative one toward start.
            if (Input.GetAxis(moveAxis) > 0)
            {
                MoveToNext();
            }
            if (Input.GetAxis(moveAxis) < 0)
            {
                MoveToPrevious();
            }
        }
    }
    //Confirm
    private void Confirm()
    {
        if (currentTransform == startGame)
        {
            StartGame();
        }

        if (currentTransform == credits)
        {
            ShowCredits();
        }

        if (currentTransform == quit)
        {
            QuitGame();
        }
    }
    //Start the game 
    private void StartGame()
    {
        SceneManager.LoadScene(startLevel);
    }
    private void ShowCredits()
    {
        creditsObject.SetActive(true);
    }
    private void QuitGame()
    {
        Application.Quit();
    }

    //Selector bewegen eine Position weiter
    private void MoveToNext()
    {
        // The delay is reset before the end check, so holding the axis at quit still waits a full
        // moveDelay.
        _delayTimer = moveDelay;
        if (currentTransform == startGame)
        {
            currentTransform = credits;
            // Each real move spawns the switch sound object; steps past either end are silent.
            Instantiate(menuSwichSound, transform.position, Quaternion.identity);
            return;
        }
        if (currentTransform == credits)
        {
            currentTransform = quit;
            Instantiate(menuSwichSound, transform.position, Quaternion.identity);
            return;
        }
        if (currentTransform == quit)
        {
            return;
        }
    }

    //Selector bewegen eine Position zurück
    private void MoveToPrevious()
    {
        _delayTimer = moveDelay;
        if (currentTransform == startGame)
        {
            return;
        }
        if (currentTransform == credits)
        {
            currentTransform = startGame;
            Instantiate(menuSwichSound, transform.position, Quaternion.identity);
            return;
        }
        if (currentTransform == quit)
        {
            currentTransform = credits;
            Instantiate(menuSwichSound, transform.position, Quaternion.identity);
            return;
        }
    }
}
