/*
 * Builds one dressable girl in code and returns her ModelController. The root sits at x under
 * parent and holds an Armature with one sprite per slot name, six outfit anchors, a touch area
 * tied to view and modelId, an arrow, and a selection particle. The controller gets the id, the
 * armature, the particle and a one-pixel sprite.
 */
using Bones2D;
using UnityEngine;

namespace Scenes
{
    /// <summary>
    /// A girl of the dress-up levels: a ModelController over a Bones2D armature with every slot it
    /// dresses, its six outfit anchors (children 1..6), Touch (picks her) and Arrow.
    /// </summary>
    public static class Models
    {
        static readonly string[] s_slots =
        {
            "hair1", "hair1_2", "hair2", "hair3", "hair4", "hair5", "hair6",
            "dress7", "dress", "dress_l_1", "dress_l_2", "dress_r_1", "dress_r_2",
            "shirt", "shirt_l_1", "shirt_l_2", "shirt_r_1", "shirt_r_2", "bottoms",
            "shoes_l", "shoes_r", "sock_l", "sock_r", "necklace",
            "eyebrow", "eyes", "eyeshadow_s", "eyeshadow_x", "blush", "g1_mouth2_s", "g1_mouth2_x",
        };

        /// <summary>
        /// The order sets each anchor's height in the loop below.
        /// </summary>
        static readonly string[] s_anchors = { "dressPos", "jacketPos", "pantPos", "shoePos", "socksPos", "necklacePos" };

        /// <summary>Girl modelId at x under parent; her Touch calls view.OnSelectGirl(modelId).</summary>
        public static ModelController Build(string name, Transform parent, int modelId, float x, Object view)
        {
            var go = Kit.Go(name, parent, x, 0);
            var armature = Kit.Add<Armature>("armature", go.transform);
            var slots = Kit.Go("slots", armature.transform);
            foreach (string slot in s_slots)
            {
                Kit.Sprite(slot, slots.transform);
            }
            for (int i = 0; i < s_anchors.Length; i++)
            {
                // Anchor i sits at y = 2 - 0.8i: dressPos at 2, pantPos at 0.4, necklacePos at -2.
                Kit.Go(s_anchors[i], go.transform, 0, 2 - i * 0.8f);
            }
            Kit.Touch("Touch", go.transform, 0, 0, 2, 6, view, "OnSelectGirl", modelId);
            Kit.Sprite("Arrow", go.transform, 0, 3.3f);

            var model = go.AddComponent<ModelController>();
            model.modelId = modelId;
            model.armature = armature;
            model.select_particle = Kit.Add<Particle2DSystem>("select_particle", go.transform);
            // A 1x1 texture named "transparent", made into a sprite with its pivot at the centre.
            var blank = new Texture2D(1, 1);
            blank.name = "transparent";
            model.transparentSprite = Sprite.Create(blank, new Rect(0, 0, 1, 1), Vector2.one * 0.5f);
            return model;
        }
    }
}
