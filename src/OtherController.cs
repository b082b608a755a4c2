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
        // The int overload of Random.Range excludes its maximum, so the last name in the list is
        // never chosen.
        int a = UnityEngine.Random.Range (0, spriteNames.Length - 1);
        GetComponent <tk2dSprite> ().SetSprite (spriteNames [a]);
        // Random.Range(0, 1) with int arguments always returns 0, so b is 0.
        float b = UnityEngine.Random.Range (0, 1);
        if (b > 0.4) {
            Destroy (gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
