using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelMode : MonoBehaviour
{
    public Text curLv;

    // Start is called before the first frame update
    void Start()
    {
        //计算已闯关次数
        int result = 0;
        // Counts challenge1 to challenge50 saved as 1. The label shows passed out of 50.
        int totalLv = 50;
        for (int i = 1; i <= totalLv; i++)
        {
            if (PlayerPrefs.GetInt("challenge" + i,0) == 1)
            {
                result++;
            }
        }
        curLv.text = result +"/"+ totalLv;
    }

    public void OnPlayBtn()
    {
        SceneManager.LoadScene("Challenge");
        // Pop-ups in this game set timeScale to 0, so it is reset when the level scene opens.
        Time.timeScale = 1.0f;
    }
}
