/*
 * Keeps one instance alive across scene loads. Awake registers itself through Singleton, whose
 * setter destroys the GameObject of any later instance and marks the first one DontDestroyOnLoad.
 * In the editor, a cyan gizmo line is drawn between point1 and point2, both offset from the
 * object's position.
 */
using UnityEngine;

public class indestructable : MonoBehaviour
{
    private static indestructable _instance;

    //keeps only one instance alive between scenes
    public static indestructable Singleton
    {
        get
        {
            return _instance;
        }
        private set
        {
            if (_instance != null && _instance != value)
            {
                Destroy(value.gameObject);
                return;
            }
            _instance = value;
            DontDestroyOnLoad(value);
        }
    }

    void Awake()
    {
        Singleton = this;
        DontDestroyOnLoad(gameObject);
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.cyan;
        Gizmos.DrawLine(gameObject.transform.position + point1, gameObject.transform.position + point2);
    }

    [SerializeField] private Vector3 point1 = new Vector3(0, -3, 0);
    [SerializeField] private Vector3 point2 = new Vector3(0, 3, 0);
}
