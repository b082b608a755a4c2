using UnityEngine;

/// <summary>
/// Decoration that picks a random sprite when it starts.
/// </summary>
public class OtherController : MonoBehaviour
{
    string[] spriteNames = new string[]{ "main_bone_1", 
        "main_bone_2",
        "main_bone_3",
        "main_bone_4",
        "main_bone_5",
        "main_flower", "main_mob_1", "main_mob_2", "main_mob_3", "main_sword"
    };

    // Use this for initialization
    void Start()
    {
        RandomIndex ();
    }

    public void RandomIndex()
    {
        // The int overload of Random.Range excludes its maximum, so every name can be chosen.
        int a = UnityEngine.Random.Range (0, spriteNames.Length);
        GetComponent <tk2dSprite> ().SetSprite (spriteNames [a]);
        // The float overload: about six in ten decorations are removed.
        float b = UnityEngine.Random.Range (0f, 1f);
        if (b > 0.4) {
            Destroy (gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
