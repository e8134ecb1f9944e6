//Unityのシーンをリセットする
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneResetScript : MonoBehaviour {

    [SerializeField]AudioClip sound_seeyou;
    private AudioSource audioSource;
    void Awake()
    {
        audioSource = GetComponent<AudioSource>();  // AudioSurceをコンポーネントから取ってくる
    }
	public void OnSceneReset () {
        audioSource.PlayOneShot(sound_seeyou);
        // Invoke delays the reload by 0.45 seconds so the clip can start playing; it finds
        // waiteTime by its name string.
        Invoke("waiteTime", 0.45f);
    }

    void waiteTime()
    {
        SceneManager.LoadScene(0); //シーンをリセットする
    }
}
