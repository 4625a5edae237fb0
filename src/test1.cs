using UnityEngine;
using UnityEngine.UI;
public class test1 : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
      
    }

    // Update is called once per frame
    void Update()
    {
       

    }
    public void test()
    {
        // Loads the scene named "menu", which must be in the build.
        Application.LoadLevelAsync("menu");
       
    }
}
