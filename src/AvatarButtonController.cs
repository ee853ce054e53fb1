/*
 * A selectable avatar button. Clicking stores this button's Id as the chosen avatar. Each frame
 * the button tints itself by whether the stored choice matches its Id, and keeps its linked
 * preview showing that Id.
 */
using UnityEngine;
using UnityEngine.UI;
using Colyseus;

public class AvatarButtonController: MonoBehaviour
{
    
    public int Id;
    public AvatarController Avatar;
    public Color ActiveColor = Color.red;
    public Color InactiveColor = Color.white;

    void Start()
    {
        Avatar.Id = Id;
    }

    public void OnClick()
    {
        print ("MOUSE DOWN");
        ProviderStorage.SetInt("avatar", Id);
    }

    private void Update()
    {
        var selected = ProviderStorage.GetInt("avatar") == Id;
        GetComponent<Image>().color = selected ? ActiveColor : InactiveColor;

        // If anything else changed the preview's Id, it is set back to this button's Id.
        if (Avatar.Id != Id)
        {
            Avatar.SetId(Id);
        }
    }
}
