/*
 * Loads the scene named by namescene in the background while spinning a loading icon. It holds the
 * switch to the new scene until loading is ready and player one or two presses A on a gamepad.
 * Start launches the coroutine, which runs once per frame until the new scene takes over.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using XInputDotNetPure;

public class LoadrScene : MonoBehaviour
{
    [SerializeField]
    string namescene;
    [SerializeField]
    Text _txt;
    [SerializeField]
    GameObject IconeLoad;
    public float x = 0.5f;
    public float y = 2f;
    public float z = 0.5f;

    private void Start()
    {
        StartCoroutine(LoadGameScene());
    }

    IEnumerator LoadGameScene()
    {
        AsyncOperation ao = SceneManager.LoadSceneAsync(namescene);
        // While activation is held back, progress stops at 0.9, so the loop waits there for the
        // button press.
        ao.allowSceneActivation = false;
        while (!ao.isDone)
        {
            IconeLoad.GetComponent<RectTransform>().Rotate(x, y, z);
            if (ao.progress == 0.9f)
            {
                _txt.text = "Press A to continue";
                if (GamePad.GetState(PlayerIndex.One).Buttons.A == ButtonState.Pressed || GamePad.GetState(PlayerIndex.Two).Buttons.A == ButtonState.Pressed)
                    ao.allowSceneActivation = true;
            }
            yield return null;
        }
    }
}
