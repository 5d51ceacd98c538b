/*
 * Turns on the menu's UI object, after which Menu lets Submit load the next scene.
 */
using UnityEngine;

public class Intro : MonoBehaviour
{

    public void EndIntro() {
        Menu.instance.UI.SetActive(true);
    }

}
