/*
 * Plays single-phone games. NewGame starts a phone and confirms a new game, and Open plays hand
 * column 1 on p00. Tests then rewrite the hand and boneyard with Deal, EmptyHandFrom, Unplayed or
 * direct Source changes to force a placed tile, a draw, a block, a win or an ignored tile. They
 * check image sources, slot ClassIds, the three move-code labels and the score.
 */
using System.Linq;
using CalraNex.StandIn;
using Xamarin.Forms;
using Xunit;
using static CalraNex.Tests.TestPhone;

namespace CalraNex.Tests
{
    public class SoloGameTests
    {
        static Phone NewGame()
        {
            Phone phone = TestPhone.Start();
            phone.Run("tap ButtonConfigScore", "tap buttonNewGame", "Yes");
            return phone;
        }

        /// <summary>
        /// Plays hand tile 1 as the opening tile and returns its pips.
        /// </summary>
        static string Open(Phone phone)
        {
            string pips = Pips(Number(phone.Get<Image>("imagemPedra1")));
            phone.Run("tap imagemPedra1", "tap imagemMesa", "tap p00", "tap voltarDaMesa");
            return pips;
        }

        [Fact]
        public void NewGameDealsSevenTilesAndTwentyOneToTheBoneyard()
        {
            Phone phone = NewGame();

            // Hand and boneyard tiles are read from every non-empty image among the 28 columns.
            var hand = Enumerable.Range(1, 28).Select(c => phone.Get<Image>("imagemPedra" + c)).Where(i => i.Source != null).Select(Number).ToList();
            var boneyard = Enumerable.Range(1, 28).Select(c => phone.Get<Image>("imagemMorto" + c)).Where(i => i.Source != null).Select(Number).ToList();
            Assert.Equal(7, hand.Count);
            Assert.Equal(21, boneyard.Count);
            // 7 in hand plus 21 in the boneyard covers tiles 1 to 28 once each.
            Assert.Equal(Enumerable.Range(1, 28), hand.Concat(boneyard).OrderBy(n => n));
            Assert.Equal("Game1", phone.Get<Label>("LabelNumberGame").Text);
            // Before any play, p00 holds no pip in its ClassId.
            Assert.Equal("", phone.Get<Image>("p00").ClassId);
            phone.Run("tap ButtonConfigScore", "tap buttonNewGame", "Yes");
            Assert.Equal("Game2", phone.Get<Label>("LabelNumberGame").Text);
        }

        [Fact]
        public void TheOpeningTileAndAMatchingTileArePlacedWithTheirMoveCodes()
        {
            Phone phone = NewGame();
            int opening = Number(phone.Get<Image>("imagemPedra1"));
            string pips = Open(phone);
            // A placed tile's image name is P, the tile number, H and its pips in placed order.
            Assert.Equal("P" + opening + "H" + pips + ".png", phone.Source("p00"));
            string openingCode = phone.Get<Label>("textBoxJogada1").Text;
            // A move code here has three or four digits, and its first digit is not 0.
            Assert.Matches("^[1-9][0-9]?[0-9]{2}$", openingCode);

            // Slot p01 needs the opening tile's second pip.
            int matching = Enumerable.Range(1, 28).First(n => n != opening && Pips(n).Contains(pips[1]));
            phone.Deal(2, matching);
            // The other pip is the one not matching the open end. For example, with open pips 35
            // and tile 56, the first pip 5 matches, so the other pip is "6". For a double, both
            // pips are the same.
            string other = Pips(matching)[0] == pips[1] ? Pips(matching).Substring(1) : Pips(matching).Substring(0, 1);
            phone.Run("tap imagemPedra2", "tap imagemMesa", "tap p01");

            // The matching pip is written first, so the image name follows the chain's order.
            Assert.Equal("P" + matching + "H" + pips[1] + other + ".png", phone.Source("p01"));
            Assert.Equal("PHPosicao.png", phone.Source("p02"));
            // p02 becomes the new placeholder, and its ClassId holds the new open end.
            Assert.Equal(other, phone.Get<Image>("p02").ClassId);
            Assert.Matches("^[1-9][0-9]?[0-9]{2}$", phone.Get<Label>("textBoxJogada1").Text);
            Assert.NotEqual(openingCode, phone.Get<Label>("textBoxJogada1").Text);
            // The opening code shifts to the penultimate label when the new code is shown.
            Assert.Equal(openingCode, phone.Get<Label>("textBoxJogada1Penultima").Text);
        }

        [Fact]
        public void AnEmptyHandWins()
        {
            Phone phone = NewGame();
            phone.EmptyHandFrom(2);

            // A one-tile hand played on p00 leaves the hand empty.
            string printed = phone.Run("tap imagemPedra1", "tap imagemMesa", "tap p00");

            Assert.Contains("speech: Domino", printed);
            Assert.StartsWith("W", phone.Get<Label>("textBoxJogada1").Text);
            Assert.Equal("1", phone.Get<Label>("textBlockScorePlayer1").Text);
            // A win opens no next slot.
            Assert.Null(phone.Source("p01"));
        }

        [Fact]
        public void TheWinningMoveFollowsTheTwoMovesBeforeItInTheHistory()
        {
            Phone phone = NewGame();
            int opening = Number(phone.Get<Image>("imagemPedra1"));
            string pips = Open(phone);
            string first = phone.Get<Label>("textBoxJogada1").Text;
            int second = Enumerable.Range(1, 28).First(n => n != opening && Pips(n).Contains(pips[1]));
            int last = Enumerable.Range(1, 28).First(n => n != opening && n != second && Pips(n).Contains(pips[0]));
            phone.Deal(2, second);
            phone.Deal(3, last);
            phone.EmptyHandFrom(4);
            phone.Run("tap imagemPedra2", "tap imagemMesa", "tap p01", "tap voltarDaMesa");
            string before = phone.Get<Label>("textBoxJogada1").Text;

            phone.Run("tap imagemPedra3", "tap imagemMesa", "tap p28");

            Assert.StartsWith("W", phone.Get<Label>("textBoxJogada1").Text);
            Assert.Equal(before, phone.Get<Label>("textBoxJogada1Penultima").Text);
            // The win code shifts the two earlier codes down by one each.
            Assert.Equal(first, phone.Get<Label>("textBoxJogada1AntePenultima").Text);
        }

        [Fact]
        public void ABoardThatNoUnplayedTileFitsIsBlocked()
        {
            Phone phone = NewGame();
            string pips = Pips(Number(phone.Get<Image>("imagemPedra1")));
            var unplayed = phone.Unplayed();
            // Index i holds tile i + 1. Every entry except the unfitting tile and the opening tile
            // is blanked in the list returned by Unplayed.
            for (int i = 0; i < 28; i++)
            {
                unplayed[i] = i + 1 == Unfitting(pips) || Pips(i + 1) == pips ? unplayed[i] : "";
            }

            Open(phone);

            // With no remaining tile fitting either end, opening the board is expected to block
            // the game straight away.
            Assert.StartsWith("B", phone.Get<Label>("textBoxJogada1").Text);
            Assert.Equal("", phone.Get<Label>("textBoxJogada1Penultima").Text);
            // A block scores -1 for the player.
            Assert.Equal("-1", phone.Get<Label>("textBlockScorePlayer1").Text);
            phone.Run("tap imagemPedra2");
            // After the block, a tapped hand tile's ClassId is expected to start with 0.
            Assert.StartsWith("0", phone.Get<Image>("imagemPedra2").ClassId);
        }

        [Fact]
        public void ATileIsDrawnFromTheBoneyardOnlyWhenNoHandTileFits()
        {
            Phone phone = NewGame();
            string pips = Open(phone);
            // Only columns 1 to 21 are searched, the boneyard's size after a solo deal.
            int column = Enumerable.Range(1, 21).First(c => Pips(Number(phone.Get<Image>("imagemMorto" + c))).Intersect(pips).Any());
            int drawn = Number(phone.Get<Image>("imagemMorto" + column));

            // A fitting tile in hand keeps the draw button hidden.
            phone.Deal(2, Tile(pips.Substring(0, 1) + pips.Substring(0, 1)));
            phone.EmptyHandFrom(3);
            phone.Run("tap imagemMorto" + column);
            Assert.Equal("ImagemMortoSelecionado.png", phone.Source("imagemMorto" + column));
            // Selecting a tile is still shown, but the confirm button stays hidden, and a second
            // tap unselects it.
            Assert.False(phone.Get<Image>("imagemConfirmaMorto").IsVisible);
            phone.Run("tap imagemMorto" + column);
            Assert.Equal("ImagemMorto.png", phone.Source("imagemMorto" + column));

            phone.Deal(2, Unfitting(pips));
            phone.Run("tap imagemMorto" + column, "tap imagemConfirmaMorto");

            // With only the unfitting tile in column 2, the draw is confirmed and lands in the
            // emptied column 1.
            Assert.Equal("Pedra" + drawn + ".png", phone.Source("imagemPedra1"));
            Assert.Null(phone.Source("imagemMorto" + column));
            Assert.Contains("imagemMorto" + column + " is hidden", phone.Run("tap imagemMorto" + column));
            // The drawn tile fits, so the game is not blocked and the score stays 0.
            Assert.Equal("0", phone.Get<Label>("textBlockScorePlayer1").Text);
        }

        [Fact]
        public void ALonePlayersDrawThatStillDoesNotFitBlocksTheGame()
        {
            Phone phone = NewGame();
            string pips = Open(phone);
            phone.Deal(2, Unfitting(pips));
            phone.EmptyHandFrom(3);
            int column = Enumerable.Range(1, 21).First(c => !Pips(Number(phone.Get<Image>("imagemMorto" + c))).Intersect(pips).Any());

            string printed = phone.Run("tap imagemMorto" + column, "tap imagemConfirmaMorto");

            // With no other player left to pass to, a drawn tile that does not fit ends the game
            // blocked.
            Assert.Contains("sound: Fechou.wav", printed);
            Assert.StartsWith("B", phone.Get<Label>("textBoxJogada1").Text);
            Assert.Equal("", phone.Get<Label>("textBoxJogada1Penultima").Text);
            Assert.Equal("-1", phone.Get<Label>("textBlockScorePlayer1").Text);
        }

        [Fact]
        public void TheLastBoneyardTileCanBeDrawn()
        {
            Phone phone = NewGame();
            string pips = Open(phone);
            phone.Deal(2, Unfitting(pips));
            phone.EmptyHandFrom(3);
            // Clearing columns 2 to 21 leaves column 1 as the last boneyard tile.
            for (int c = 2; c <= 21; c++)
            {
                phone.Get<Image>("imagemMorto" + c).Source = null;
            }
            int last = Number(phone.Get<Image>("imagemMorto1"));

            phone.Run("tap imagemMorto1", "tap imagemConfirmaMorto");

            Assert.Contains(last, phone.Tiles("imagemPedra"));
            Assert.Empty(phone.Tiles("imagemMorto"));
        }

        [Fact]
        public void ATileOnTheLastSlotOfAnArmWins()
        {
            Phone phone = NewGame();
            // Chain(0) goes in column 1 and Chain(27) waits in column 2. EmptyHandFrom(3) keeps
            // only those two tiles.
            phone.Deal(1, Tile(Chain(0)));
            phone.Deal(2, Tile(Chain(27)));
            phone.EmptyHandFrom(3);
            Open(phone);
            // Slots p01 to p26 are filled one by one, each from column 1.
            for (int k = 1; k <= 26; k++)
            {
                phone.Deal(1, Tile(Chain(k)));
                phone.Run("tap imagemPedra1", "tap imagemMesa", "tap p" + k.ToString("00"), "tap voltarDaMesa");
            }

            // Playing the final tile on p27 empties the hand and reaches the arm's last slot.
            phone.Run("tap imagemPedra2", "tap imagemMesa", "tap p27");

            Assert.StartsWith("W", phone.Get<Label>("textBoxJogada1").Text);
            Assert.Equal("1", phone.Get<Label>("textBlockScorePlayer1").Text);
            Assert.StartsWith("P" + Tile(Chain(27)) + "H", phone.Source("p27"));
            Assert.Null(phone.Source("p28"));
        }

        [Fact]
        public void ATileThatFitsNeitherEndIsIgnored()
        {
            Phone phone = NewGame();
            string pips = Open(phone);
            phone.Deal(2, Unfitting(pips));

            // The tile is tried on both open ends in turn.
            string printed = phone.Run("tap imagemPedra2", "tap imagemMesa", "tap p01", "tap p28");

            // No sound means neither placement was taken, so both slots and the hand stay as they
            // were.
            Assert.DoesNotContain("sound:", printed);
            Assert.Equal("PHPosicao.png", phone.Source("p01"));
            Assert.Equal("PHPosicao.png", phone.Source("p28"));
            Assert.Equal("Pedra" + Unfitting(pips) + ".png", phone.Source("imagemPedra2"));
        }

        [Fact]
        public void ARestartKeepsTheScoresAndTheEndOfTheRound()
        {
            Phone phone = NewGame();
            phone.EmptyHandFrom(2);
            phone.Run("tap imagemPedra1", "tap imagemMesa", "tap p00");

            // The restart uses the same data folder, so the win and score must come back from
            // saved state.
            Phone restarted = TestPhone.Start(phone.DataFolder);
            Assert.Equal("1", restarted.Get<Label>("textBlockScorePlayer1").Text);
            Assert.Equal(phone.Source("p00"), restarted.Source("p00"));
            Assert.Null(restarted.Source("p01"));
            restarted.Run("tap ButtonConfigScore", "tap buttonNewGame", "Yes");
            Assert.Equal("Game2", restarted.Get<Label>("LabelNumberGame").Text);
            // A new game after the restart clears the opening slot and deals a fresh hand of
            // seven.
            Assert.Equal("", restarted.Get<Image>("p00").ClassId);
            Assert.Equal(7, restarted.Tiles("imagemPedra").Length);
        }
    }
}
