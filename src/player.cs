using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds no state or behaviour.
/// </summary>
public class player : MonoBehaviour
{


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
