using UnityEngine;
using UnityEngine.SceneManagement;

//loads the main game when logo screen has ended
public class LoadingScreenBehaviour : MonoBehaviour
{
    private void Start()
    {
        SceneManager.LoadSceneAsync(1);
    }
}
