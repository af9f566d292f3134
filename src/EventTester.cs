using UnityEngine;


// debugging class
public class EventTester : MonoBehaviour
{
    public EventHandler eHandler;
    private Event e;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {
        }
        if (Input.GetKeyDown(KeyCode.S))
        {
            // Debug key; e is never assigned here, so this call needs it set first.
            e.Activate();
        }

    }
}
