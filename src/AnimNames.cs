using UnityEngine;

public class AnimNames : MonoBehaviour
{
    public string p;
    public static string PlayerAnim;
    // Start is called before the first frame update
    void Start()
    {
        // Static copy of p; it stays null until this Start runs, and the last instance to start
        // wins.
        PlayerAnim = p;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
