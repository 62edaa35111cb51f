/*
 * Plays three puzzle levels. Each level matches the current set of pieces to the current slots by
 * equal child index. In the first level, a piece dropped in another piece's slot gives a bad
 * answer that leaves that slot transparent and the piece showing. Each piece placed in its own
 * slot must then hide while the slot turns fully opaque. After the last piece, the animal's
 * animator is expected in a "_move" state.
 */
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class ZooPuzzleGameTest
{
    /// <summary>
    /// The alpha of the slot's current sprite: 0 while empty, 1 once filled.
    /// </summary>
    static float Alpha(PuzzlePiece slot) => slot.CurrentChild.GetComponent<SpriteRenderer>().color.a;

    [Fact]
    public void APieceInAWrongEmptySlotIsBadAndEveryPuzzleFilledEndsTheGame()
    {
        var play = new Play("ZooPuzzleGame").Wait(0.5f);
        var game = Play.One<ZooPuzzleGame>();
        for (int level = 0; level < 3; level++)
        {
            var pieces = game.rightPieceSequence.CurrentChild.GetComponentsInChildren<ObjectSequence>();
            var slots = game.puzzlePieceSequence.CurrentChild.GetComponentsInChildren<PuzzlePiece>();
            // Single makes each child index name exactly one slot.
            PuzzlePiece SlotOf(ObjectSequence p) => slots.Single(s => s.CurrentChildIndex == p.CurrentChildIndex);
            if (level == 0)
            {
                var wrong = SlotOf(pieces[1]);
                // In level 0, pieces[0] is picked here and stays picked after the bad drop, so the
                // loop skips picking before each drop.
                play.Click(pieces[0].CurrentChild).Since();
                play.Click(wrong.CurrentChild).Wait(0.5f);
                Assert.Contains("Bad!\nsound: bad", play.Since());
                Assert.Equal(0, Alpha(wrong));
                Assert.True(pieces[0].gameObject.activeSelf);
            }
            for (int i = 0; i < pieces.Length; i++)
            {
                var piece = pieces[i];
                if (level > 0) play.Click(piece.CurrentChild);
                play.Click(SlotOf(piece).CurrentChild).Wait(0.2f);
                // Picking the next piece during the fade checks that a pick is accepted before the
                // previous slot has finished filling.
                if (level == 0 && i + 1 < pieces.Length) play.Click(pieces[i + 1].CurrentChild);   // during the fade
                play.Wait(0.4f);
                // 0.2 s plus 0.4 s after the drop, the slot must be fully opaque.
                Assert.Equal(1, Alpha(SlotOf(piece)));
                Assert.False(piece.gameObject.activeSelf);
            }
            Assert.EndsWith("_move", game.animalSequence.CurrentChild.GetComponent<Animator>().state);
            play.Wait(5);
        }
        play.Ended();
    }
}
