/*
 * Holds the single menu instance and its UI object; once Intro activates that UI, pressing Submit
 * loads the next scene in build order.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Menu : MonoBehaviour
{

    public static Menu instance;

    public GameObject UI;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        
    }

    void Update()
    {
        if (UI.activeSelf && Input.GetButtonDown("Submit")) {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
        }
    }
}
