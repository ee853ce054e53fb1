/*
 * Shows the image that matches Id, re-applied every frame: index Id in Images for ids of zero or
 * more, or an entry in NegativeImages for negative ids.
 */
using UnityEngine;

public class AvatarController : MonoBehaviour
{

    public GameObject[] Images;
    public GameObject[] NegativeImages;

    public int Id = 0;

    public void SetId(int id)
    {
        Id = id;
        for (var i = 0; i < Images.Length; i++) {
            Images[i].SetActive(i == Id);            
        }

        for (var i = 0; i < NegativeImages.Length; i++)
        {
            // Id -1 selects NegativeImages[0], -2 selects [1], and so on.
            NegativeImages[i].SetActive((Id == -1 - i));
        }
    }

    void Update()
    {
        SetId(Id);
    }
}
