/*
 * Keeps a single loading image alive across scene loads. The first instance adds a disabled
 * GUITexture centred on screen and survives loads, while any later copy destroys its GameObject.
 * show turns the image on, and Update turns it off in any frame where no level is loading.
 */
using UnityEngine;
using System.Collections;

public class LoadingScene : MonoBehaviour
{

    public Texture2D texture;
    static LoadingScene instance = null;
    void Awake()
    {
        if (instance)
        {
            Destroy(this.gameObject);
            StartCoroutine(hide());
            return;
        }
        else
        {
            instance = this;
            gameObject.AddComponent<GUITexture>();
            gameObject.GetComponent<GUITexture>().enabled = false;
            gameObject.GetComponent<GUITexture>().texture = texture;
            transform.position = new Vector3(0.5f, 0.5f, 1);
            DontDestroyOnLoad(this);
        }
    }

    public static void show()
    {
        // If no instance has woken yet, calling show does nothing.
        if (!InstanceExists())
        {
            return;
        }

        instance.GetComponent<GUITexture>().enabled = true;

    }

    IEnumerator hide()
    {
        instance.GetComponent<GUITexture>().enabled = false;
        yield return new WaitForSeconds(4);

    }

    void Update()
    {
        if (!Application.isLoadingLevel)
        {

            StartCoroutine("hide");
        }
    }

    static bool InstanceExists()
    {
        if (!instance)
        {
            return false;
        }
        else
        {
            return true;
        }
    }
}
