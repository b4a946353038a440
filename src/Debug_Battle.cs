using UnityEngine;
using UnityEngine.UI;
using Game;

/// <summary>
/// Holds inspector-set test-battle settings only; the empty Start, Awake and Update methods act on
/// nothing.
/// </summary>
public class Debug_Battle : MonoBehaviour
{
    public bool isDebugModeOn;
    public bool ambush;
    public Jobs job;
    /// <summary>
    /// Default partner key used when no other partner is chosen.
    /// </summary>
    public string partner = "P_Fairy";
    public string enemy = "E_Rabbit";
    // Start is called before the first frame update
    void Start()
    {

    }
    void Awake()
    {

    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
