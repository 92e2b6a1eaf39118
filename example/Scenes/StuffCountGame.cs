/*
 * Builds the stuff count game: a table of three item sequences and two clickable groups. Each
 * group has a hidden border, four item sequences and a scale tween from zero to one. The tween
 * neither plays nor is killed on its own, so a group stays at zero scale until that tween is
 * started.
 */
using System.Linq;
using DG.Tweening;
using EduUtils.Interface;
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        static readonly string[] Stuff = { "apple", "ball", "car" };

        /// <summary>The table holds one to three items; click the group holding one more.</summary>
        public static MainGameScript StuffCountGame()
        {
            var game = Game<StuffCountGame>();
            game.lifeHud = Lives();
            game.goodFXClip = Clip("good");
            game.badFXClip = Clip("bad");
            game.toAsk = 3;
            var table = Make("Table", null, 0, 2.5f);
            // The table items sit at x -1, 0 and 1 under the table, each cycling apple, ball and
            // car.
            game.stuffOnTableSequences = Enumerable.Range(1, 3).Select(i => Sequence("TableItem" + i, table, i - 2, 0, Stuff)).ToArray();
            game.groups = new[] { Group("LeftGroup", -4), Group("RightGroup", 4) };
            return game;
        }

        /// <summary>A clickable group: its border first, then four item sequences; it scales up to show and back down to hide.</summary>
        static ClickableStuffGroup Group(string name, float x)
        {
            // Each group's collider is 5 by 2.
            var group = Button(name, null, x, -1.5f, 5, 2).With<ClickableStuffGroup>();
            // Replace turns LeftGroup into LeftBorder.
            group.groupBorder = Make(name.Replace("Group", "Border"), group.gameObject);
            group.groupBorder.SetActive(false);
            // The items sit at x -1.65, -0.55, 0.55 and 1.65 and are named LeftItem1 to LeftItem4
            // for the left group.
            group.groupElements = Enumerable.Range(1, 4).Select(i => Sequence(name.Replace("Group", "Item") + i, group.gameObject, i * 1.1f - 2.75f, 0, Stuff)).ToArray();
            // Zero scale hides the group until stuffTween scales it to one.
            group.transform.localScale = Vector3.zero;
            group.stuffTween = group.gameObject.With<DOTweenAnimation>();
            group.stuffTween.animationType = DOTweenAnimation.AnimationType.Scale;
            group.stuffTween.endValueV3 = Vector3.one;
            group.stuffTween.duration = 0.5f;
            // With autoKill off, the tween survives completion and can be played again or rewound.
            group.stuffTween.autoPlay = group.stuffTween.autoKill = false;
            return group;
        }
    }
}
