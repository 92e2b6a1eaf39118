using System.Linq;
using EduUtils.Interface;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>A crate slides in with a number and some apples; make the apples match it, then Next.</summary>
        public static MainGameScript AppleBoxMain()
        {
            var game = Game<AppleBoxMain>();
            game.lifeHud = Lives();
            game.clickFXClip = Clip("click", 0.2f);
            game.goodFXClip = Clip("good");
            game.badFXClip = Clip("bad");
            game.starsFXParticles = Effect("Stars");
            game.toAsk = 3;
            game.appleButton = Button("AddApple", null, -5, -3.5f);
            game.nextButton = Button("Next", null, 5, -3.5f);

            // The crate waits off screen on the left and slides to the centre.
            var box = Make("Crate", null, -14, 0).With<AppleBoxController>();
            box.moveDuration = 1;
            box.apples = Enumerable.Range(0, 8).Select(i =>
            {
                var apple = Button("Apple" + (i + 1), box.gameObject, (i % 4 - 1.5f) * 1.5f, i / 4 * -1.2f, 1, 1);
                apple.SetActive(false);
                return apple;
            }).ToArray();
            box.countNumberSequence = Sequence("CrateNumber", box.gameObject, 0, 2, "2", "4", "6");
            game.appleBox = box;
            return game;
        }
    }
}
