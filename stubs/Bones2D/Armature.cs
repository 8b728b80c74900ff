// Stand-in for the Bones2D library's Armature (a skinned 2D character): each slot is a child
// "slots/<name>" of the armature, drawn by its SpriteRenderer; changing a slot's frame or mesh
// shows the given texture there (null clears it). There is no skinning here.
using UnityEngine;

namespace Bones2D
{
    public class Armature : MonoBehaviour
    {
        public void ChangeSpriteFrame(string slotName, Texture2D texture)
        {
            SetSlotTexture(slotName, texture);
        }

        public void ChangeSpriteMesh(string slotName, Texture2D texture)
        {
            SetSlotTexture(slotName, texture);
        }

        private void SetSlotTexture(string slotName, Texture2D texture)
        {
            GameObject slot = transform.Find("slots/" + slotName).gameObject;
            SpriteRenderer sr = slot.GetComponent<SpriteRenderer>();
            if (sr == null)
                sr = slot.AddComponent<SpriteRenderer>();
            if (texture == null)
            {
                sr.sprite = null;
                return;
            }
            Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            sprite.name = texture.name;
            sr.sprite = sprite;
        }
    }
}
