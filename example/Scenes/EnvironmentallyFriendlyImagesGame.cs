using System.Linq;
using DG.Tweening;
using EduUtils.Interface;
using EduUtils.Visual;
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>Four pictures move in, one of them friendly to the environment; click it, the others go to the trash.</summary>
        public static MainGameScript EnvironmentallyFriendlyImagesGame()
        {
            var game = Game<EnvironmentallyFriendlyImagesGame>();
            game.lifeHud = Lives();
            game.goodFXClip = Clip("good");
            game.badFXClip = Clip("bad");
            game.starsFX = Effect("Stars");
            game.trashFX = Effect("TrashBurst");
            game.trash = Make("Trash", null, 6.5f, -3.5f).transform;
            game.toAsk = 3;
            game.masks = Enumerable.Range(1, 4).Select(i => Make("Mask" + i, null, i * 3 - 7.5f, 0.5f, sprite: false)).ToArray();
            game.stuffSequences = Enumerable.Range(1, 4).Select(i => Picture("Picture" + i, i * 3 - 7.5f)).ToArray();
            return game;
        }

        /// <summary>A clickable picture sequence, friendly pictures first, that moves up into its slot at x and punches when chosen.</summary>
        static ObjectSequence Picture(string name, float x)
        {
            var picture = Sequence(name, null, x, -8, "bike_good", "solar_good", "recycling_good", "smoke_bad", "litter_bad", "plastic_bad", "oil_bad");
            picture.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(2.5f, 2.5f);
            var move = picture.gameObject.With<DOTweenAnimation>();
            move.endValueV3 = new Vector3(x, 0.5f);
            move.id = "MOVE";
            move.autoPlay = move.autoKill = false;
            var punch = picture.gameObject.With<DOTweenAnimation>();
            punch.animationType = DOTweenAnimation.AnimationType.PunchScale;
            punch.endValueV3 = new Vector3(0.3f, 0.3f);
            punch.duration = 0.5f;
            punch.id = "PUNCH";
            punch.autoPlay = punch.autoKill = false;
            return picture;
        }
    }
}
