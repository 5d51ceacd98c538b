/*
 * Provides the single UI instance that other scripts call to show the game over object; pressing R
 * at any time reloads the current scene by name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UI : MonoBehaviour
{

    public static UI instance;

    [SerializeField] private GameObject gameOver;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        
    }

    void Update()
    {
        
        if (Input.GetKeyDown(KeyCode.R)) {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }

    }

    public void ShowGameOver() {
        gameOver.SetActive(true);
    }

}
