/*
 * Sets the player portrait for a town dialog when the scene starts. It picks one of two textures
 * from the global player's sex and fits the object's position and scale to that image.
 */
using UnityEngine;

public class TownDialogCharacter : MonoBehaviour
{
    public virtual void Start()
    {
        Sex playerSex = GlobalVariable.player.sex;
        // Any sex value other than male or female leaves the texture and transform as they were.
        switch (playerSex)
        {
            case Sex.male:
                renderer.material.mainTexture = Resources.Load<Texture>("Texture/UI/Common/main_b");
                transform.localPosition = new Vector3(-25.4f, -0.5f, -2.2f);
                transform.localScale = new Vector3(45.1f, 65, 1);
                break;
            case Sex.female:
                renderer.material.mainTexture = Resources.Load<Texture>("Texture/UI/Common/main_a");
                transform.localPosition = new Vector3(-15, -.2f, -2.2f);
                transform.localScale = new Vector3(53.6f, 65, 1);
                break;
        }
    }
}
