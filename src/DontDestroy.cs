using UnityEngine;

public class DontDestroy : MonoBehaviour
{
    void Awake()
    {
        // Keeps this object alive when a new scene loads.
        DontDestroyOnLoad(this.gameObject);
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
