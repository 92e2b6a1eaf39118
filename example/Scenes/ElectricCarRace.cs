/*
 * Builds the electric car race: five cars waiting off screen at x -11 and three clickable panels.
 * Every car is an ElectricCar sequence of the four colours. Each panel is a sequence of four icon
 * groups, and the group at index c holds c + 1 car icons, so showing index n shows n + 1 cars.
 */
using System.Linq;
using EduUtils.Interface;
using EduUtils.Visual;

namespace Example
{
    public static partial class Scenes
    {
        static readonly string[] CarColours = { "Red", "Blue", "Green", "Yellow" };

        /// <summary>
        /// One to four cars drive onto the track; click the panel showing how many of the five are
        /// missing, and the missing cars join the race in that panel's colour.
        /// </summary>
        public static MainGameScript ElectricCarRace()
        {
            var game = Game<ElectricCarRace>();
            game.lifeHud = Lives();
            game.goodFXClip = Clip("good");
            game.badFXClip = Clip("bad");
            game.starsFX = Effect("Stars");
            game.toAsk = 3;

            game.electricCars = Enumerable.Range(1, 5).Select(i =>
            {
                // Car i sits at y = 4.5 - i, which is 3.5 for car 1 down to -0.5 for car 5.
                var car = Sequence<ElectricCar>("Car" + i, null, -11, 4.5f - i, CarColours);
                car.startX = -2;
                car.endX = 11;
                car.moveToStartDuration = 1;
                return car;
            }).ToArray();

            string[] counts = { "1Car", "2Cars", "3Cars", "4Cars" };
            game.carPanels = new[] { "LeftPanel", "MiddlePanel", "RightPanel" }.Select((name, p) =>
            {
                // With p = 0, 1, 2 the panels sit at x -5, 0 and 5. Each is 4 by 2.
                var panel = Button(name, null, (p - 1) * 5, -3.5f, 4, 2).With<ObjectSequence>();
                panel.children = counts.Select((count, c) =>
                {
                    var icons = Make(count, panel.gameObject, sprite: false);
                    // The loop runs c + 1 times and centres the icons on the panel. For c = 2 the
                    // icons sit at x -0.9, 0 and 0.9.
                    for (int i = 0; i <= c; i++)
                        Sequence("Icon" + (i + 1), icons, (i - c / 2f) * 0.9f, 0, CarColours);
                    return icons;
                }).ToArray();
                // Every panel starts on its one-car group.
                panel.setCurrentChildIndex(0);
                return panel;
            }).ToArray();
            return game;
        }
    }
}
