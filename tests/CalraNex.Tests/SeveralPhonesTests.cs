/*
 * Plays two-seat games across separate test phones that share only files. Seat one writes a setup
 * file, and seat two reads it through the picker. After that, each move code shown on one phone is
 * typed into the other. The helpers must run in order: SeatOne before SeatTwo, which then deals on
 * seat one. After that, Open, DrawAndPass and the hand and boneyard helpers shape hands so a test
 * reaches a move, pass, draw, win or repair. Seat one always moves first, so the turn map
 * alternates between MapaPlayers1 and MapaPlayers2.
 */
using System;
using System.IO;
using System.Linq;
using CalraNex.StandIn;
using Xamarin.Forms;
using Xunit;
using static CalraNex.Tests.TestPhone;

namespace CalraNex.Tests
{
    public class SeveralPhonesTests
    {
        /// <summary>
        /// The code a phone shows for its own latest move; tests copy it into the other phone's
        /// entry.
        /// </summary>
        static string Code(Phone phone) => phone.Get<Label>("textBoxJogada1").Text;

        /// <summary>
        /// Seat 1 sets up a table of two and sends the setup file.
        /// </summary>
        static Phone SeatOne()
        {
            Phone seatOne = TestPhone.Start();
            // The first "Yes" answers the confirm prompt; sending then writes share.txt in seat
            // one's data folder.
            seatOne.Run("tap ButtonConfigScore", "tap buttonConfig", "tap imagemAddRemovePlayer2", "tap imagemConfirmaConfig", "Yes", "tap imagemSendReadPlayer1");
            return seatOne;
        }

        /// <summary>
        /// Seat 2 receives seat 1's file through the picker; then seat 1 deals.
        /// </summary>
        static Phone SeatTwo(Phone seatOne)
        {
            Phone seatTwo = TestPhone.Start();
            // Seat two also adds seat 2 but picks itself. The path is the picker's answer, and
            // "Yes" accepts the read setup.
            seatTwo.Run("tap ButtonConfigScore", "tap buttonConfig", "tap imagemAddRemovePlayer2", "tap imagemEscolhePlayer2", "tap imagemConfirmaConfig",
                "tap imagemSendReadPlayer2", Path.Combine(seatOne.DataFolder, "share.txt"), "Yes");
            // Seat one's new game answers two prompts. Only after this do both phones hold hands
            // of the same deal.
            seatOne.Run("tap buttonNewGame", "Yes", "Yes");
            return seatTwo;
        }

        /// <summary>
        /// The steps of one move in their needed order: hand column, board, slot, then back to the
        /// main panel.
        /// </summary>
        static void Play(Phone phone, int column, string slot) => phone.Run("tap imagemPedra" + column, "tap imagemMesa", "tap " + slot, "tap voltarDaMesa");

        /// <summary>
        /// Returns the printed output so callers can look for the error sound after a refused code.
        /// </summary>
        static string Enter(Phone phone, string code) => phone.Run("type textBoxJogada2 " + code, "tap confirmarJogadaOutros");

        /// <summary>
        /// Seat 1 opens with its first tile and seat 2 enters that move; returns the opening pips.
        /// </summary>
        static string Open(Phone seatOne, Phone seatTwo)
        {
            // The pips are read before the tile is played out of hand column 1.
            string pips = Pips(seatOne.Tiles("imagemPedra")[0]);
            Play(seatOne, 1, "p00");
            Enter(seatTwo, Code(seatOne));
            return pips;
        }

        /// <summary>
        /// With no tile in hand that fits the opening, draws a tile that doesn't fit either and
        /// passes; returns the drawn tile.
        /// </summary>
        static int DrawAndPass(Phone phone, string pips)
        {
            // Column 1 gets a tile sharing no pip with the opening, and the rest of the hand is
            // cleared, so no hand tile fits.
            phone.Deal(1, Unfitting(pips));
            phone.EmptyHandFrom(2);
            // Only columns 1 to 14 are searched, because two hands of 7 leave 14 of the 28 tiles
            // in the boneyard. Intersect on the pip characters finds a tile sharing no pip with
            // the opening.
            int column = Enumerable.Range(1, 14).First(c => !Pips(Number(phone.Get<Image>("imagemMorto" + c))).Intersect(pips).Any());
            int drawn = Number(phone.Get<Image>("imagemMorto" + column));
            // Select, confirm the draw, then pass. The drawn tile fits neither end either, so
            // passing is the only move left.
            phone.Run("tap imagemMorto" + column, "tap imagemConfirmaMorto", "tap imagemPassei");
            return drawn;
        }

        static void EmptyTheBoneyards(params Phone[] phones)
        {
            foreach (Phone phone in phones)
            {
                for (int c = 1; c <= 28; c++)
                {
                    // All 28 columns are cleared on each phone so that neither phone has a tile
                    // left to draw.
                    phone.Get<Image>("imagemMorto" + c).Source = null;
                }
            }
        }

        /// <summary>
        /// Saves a hand of one tile on this phone, as the pass check reads it.
        /// </summary>
        static void SaveHand(Phone phone, int tile)
        {
            // Activate comes first so that the setting is written for this phone, not for the one
            // used last.
            phone.Activate();
            DependencyService.Get<IPlatformPreferences>().SaveSettings("pedrasNaMao", tile.ToString());
        }

        /// <summary>
        /// With both boneyards empty and seat 2 holding only a tile that fits neither pip of seat
        /// 1's first tile, seat 1 opens and seat 2 enters that move; returns seat 2's tile.
        /// </summary>
        static int OpenLeavingSeatTwoNothingToPlay(Phone seatOne, Phone seatTwo)
        {
            // The boneyards are emptied before the opening is entered, so when seat two takes its
            // turn there is nothing left to draw.
            EmptyTheBoneyards(seatOne, seatTwo);
            int unfitting = Unfitting(Pips(seatOne.Tiles("imagemPedra")[0]));
            SaveHand(seatTwo, unfitting);
            Open(seatOne, seatTwo);
            return unfitting;
        }

        /// <summary>
        /// Sets the time zone (null: the machine's own) whose day of the month the phones started
        /// next take, which picks the file's key.
        /// </summary>
        static void Day(string tz)
        {
            // The runtime reads TZ for the local zone; ClearCachedData drops the cached local zone
            // so the new value takes effect.
            Environment.SetEnvironmentVariable("TZ", tz);
            TimeZoneInfo.ClearCachedData();
        }

        [Fact]
        public void SendingTheSetupHandsTheEncryptedFileToTheShareSheet()
        {
            Phone seatOne = SeatOne();

            // The shared file must equal the saved setup file and must not contain the plain word
            // "jogo".
            string shared = File.ReadAllText(Path.Combine(seatOne.DataFolder, "share.txt"));
            Assert.Equal(File.ReadAllText(Path.Combine(seatOne.DataFolder, "DominoesSOLO.txt")), shared);
            Assert.DoesNotContain("jogo", shared);
            Assert.True(seatOne.Get<Image>("buttonNewGame").IsVisible);
        }

        [Fact]
        public void ReceivingTheSetupDealsThisSeatsHandOfTheSameGame()
        {
            Phone seatOne = SeatOne();
            Phone seatTwo = SeatTwo(seatOne);

            Assert.Equal(7, seatTwo.Tiles("imagemPedra").Length);
            // Identical boneyards, plus hands and boneyard covering 1 to 28 exactly once, show
            // that both phones dealt from the same shuffle.
            Assert.Equal(seatOne.Tiles("imagemMorto"), seatTwo.Tiles("imagemMorto"));
            Assert.Equal(Enumerable.Range(1, 28), seatOne.Tiles("imagemPedra").Concat(seatTwo.Tiles("imagemPedra")).Concat(seatOne.Tiles("imagemMorto")).OrderBy(n => n));
            // Only seat two shows the entry for another seat's move, since seat one moves first.
            Assert.True(seatTwo.Get<Entry>("textBoxJogada2").IsVisible);
            Assert.False(seatOne.Get<Entry>("textBoxJogada2").IsVisible);
        }

        [Fact]
        public void AMoveTypedOnTheOtherPhoneLandsOnTheSameSlotAndTheTurnWraps()
        {
            Phone seatOne = SeatOne();
            Phone seatTwo = SeatTwo(seatOne);

            string pips = Open(seatOne, seatTwo);
            // After the opening is entered, seat two's p00 matches seat one's and the turn map
            // moves to player 2.
            Assert.Equal(seatOne.Source("p00"), seatTwo.Source("p00"));
            Assert.Equal("MapaPlayers2.png", seatTwo.Source("ButtonMapaPlayers"));
            Assert.False(seatTwo.Get<Entry>("textBoxJogada2").IsVisible);

            // The empty string makes the two chars join as text; char + char alone would add their
            // codes as a number. The result is the double of the opening's second pip, which fits
            // slot p01.
            seatTwo.Deal(1, Tile(pips[1] + "" + pips[1]));
            Play(seatTwo, 1, "p01");
            Enter(seatOne, Code(seatTwo));

            Assert.Equal(seatTwo.Source("p01"), seatOne.Source("p01"));
            // The open-end marker on p02 must match too, not only the placed image.
            Assert.Equal(seatTwo.Get<Image>("p02").ClassId, seatOne.Get<Image>("p02").ClassId);
            Assert.Equal("MapaPlayers1.png", seatOne.Source("ButtonMapaPlayers"));
            Assert.False(seatOne.Get<Entry>("textBoxJogada2").IsVisible);
        }

        [Fact]
        public void WithNoFittingTileAndAnEmptyBoneyardThePassCodeHandsOnTheTurn()
        {
            Phone seatOne = SeatOne();
            Phone seatTwo = SeatTwo(seatOne);
            OpenLeavingSeatTwoNothingToPlay(seatOne, seatTwo);
            Assert.True(seatTwo.Get<Image>("imagemPassei").IsVisible);
            string printed = seatTwo.Run("tap imagemPassei");

            // A pass code is a 0 followed by four digits.
            Assert.Matches("^0[0-9]{4}$", Code(seatTwo));
            // The opening code moves to the penultimate label; the one before it stays empty
            // because only one move came before.
            Assert.Equal(Code(seatOne), seatTwo.Get<Label>("textBoxJogada1Penultima").Text);
            Assert.Equal("", seatTwo.Get<Label>("textBoxJogada1AntePenultima").Text);
            Assert.Contains("speech: " + Code(seatTwo), printed);
            Assert.Equal("MapaPlayers1.png", seatTwo.Source("ButtonMapaPlayers"));
            // Seat one takes the pass, shows the same code, and keeps the turn, since seat two has
            // passed it back.
            Enter(seatOne, Code(seatTwo));
            Assert.Equal(Code(seatTwo), Code(seatOne));
            Assert.Equal("MapaPlayers1.png", seatOne.Source("ButtonMapaPlayers"));
            Assert.False(seatOne.Get<Entry>("textBoxJogada2").IsVisible);
        }

        [Fact]
        public void ASecondPassInARowGetsAnotherCodeThatTheOtherPhoneTakes()
        {
            Phone seatOne = SeatOne();
            Phone seatTwo = SeatTwo(seatOne);
            int unfitting = OpenLeavingSeatTwoNothingToPlay(seatOne, seatTwo);
            seatTwo.Run("tap imagemPassei");
            string first = Code(seatTwo);

            // Seat one is given the same unfitting tile, so once the boneyards are empty it must
            // pass too.
            SaveHand(seatOne, unfitting);
            Enter(seatOne, first);
            seatOne.Run("tap imagemPassei");

            // Two passes in a row must give different codes, or the second could not be told apart
            // from the first.
            Assert.NotEqual(first, Code(seatOne));
            Enter(seatTwo, Code(seatOne));
            Assert.Equal(Code(seatOne), Code(seatTwo));
            Assert.Equal("MapaPlayers2.png", seatTwo.Source("ButtonMapaPlayers"));
            Assert.False(seatTwo.Get<Entry>("textBoxJogada2").IsVisible);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void OnceTheLastBoneyardTileIsTakenTheNextSeatCanPass(bool fits)
        {
            Phone seatOne = SeatOne();
            Phone seatTwo = SeatTwo(seatOne);
            string pips = Open(seatOne, seatTwo);
            // With fits true the chosen boneyard tile shares a pip with the opening; with false it
            // shares none.
            int column = Enumerable.Range(1, 14).First(c => Pips(Number(seatTwo.Get<Image>("imagemMorto" + c))).Intersect(pips).Any() == fits);
            int last = Number(seatTwo.Get<Image>("imagemMorto" + column));
            EmptyTheBoneyards(seatOne, seatTwo);
            // Only this column gets the unselected boneyard image back on both phones, so it is
            // the last tile left to draw.
            seatOne.Get<Image>("imagemMorto" + column).Source = seatTwo.Get<Image>("imagemMorto" + column).Source = "ImagemMorto.png";
            // The unfitting tile avoids the opening's pips and the drawn tile's pips, so it fits
            // no open end in either case.
            int unfitting = Unfitting(pips + Pips(last));
            SaveHand(seatOne, unfitting);
            seatTwo.Deal(1, unfitting);
            seatTwo.EmptyHandFrom(2);
            seatTwo.Run("tap imagemMorto" + column, "tap imagemConfirmaMorto");
            if (fits)
            {
                // The drawn tile is played from column 2, after the unfitting tile in column 1. It
                // goes on p01 if it has the opening's second pip, otherwise on p28.
                Play(seatTwo, 2, Pips(last).Contains(pips[1]) ? "p01" : "p28");
            }
            else
            {
                seatTwo.Run("tap imagemPassei", "tap voltarDaMesa");
            }

            Enter(seatOne, Code(seatTwo));
            // After seat two's move, seat one has an empty boneyard and a saved hand that fits
            // nothing, so its pass button must show.
            Assert.True(seatOne.Get<Image>("imagemPassei").IsVisible);
        }

        [Fact]
        public void APassAfterPlayingADrawnTileGetsACodeTheOtherPhoneTakes()
        {
            Phone seatOne = SeatOne();
            Phone seatTwo = SeatTwo(seatOne);
            // A double 0 opening leaves both open ends at 0.
            seatOne.Deal(1, Tile("00"));
            Open(seatOne, seatTwo);
            seatTwo.Deal(1, Unfitting("0"));
            seatTwo.EmptyHandFrom(2);
            int drawn = seatTwo.Tiles("imagemMorto").First(n => n != Tile("00") && Pips(n).Contains('0'));
            // The column is found by its ClassId, which here is the tile number after a leading 0.
            int column = Enumerable.Range(1, 28).First(c => seatTwo.Get<Image>("imagemMorto" + c).ClassId == "0" + drawn);
            seatTwo.Run("tap imagemMorto" + column, "tap imagemConfirmaMorto");
            Play(seatTwo, 2, "p01");
            Enter(seatOne, Code(seatTwo));
            // Range(2, 27) yields tiles 2 to 28 and skips tile 1. The first one other than the
            // drawn tile that has a 0 goes on the other arm.
            int played = Enumerable.Range(2, 27).First(n => n != drawn && Pips(n).Contains('0'));
            seatOne.Deal(1, played);
            Play(seatOne, 1, "p28");

            EmptyTheBoneyards(seatOne, seatTwo);
            // Removing the 0s leaves the two outer pips of the tiles on p01 and p28, so seat two's
            // saved hand fits neither end.
            SaveHand(seatTwo, Unfitting((Pips(drawn) + Pips(played)).Replace("0", "")));
            Enter(seatTwo, Code(seatOne));
            seatTwo.Run("tap imagemPassei");

            // Seat one must accept a pass that comes after a drawn tile was played, with no error
            // sound.
            Assert.DoesNotContain("Error.wav", Enter(seatOne, Code(seatTwo)));
            Assert.Equal("MapaPlayers1.png", seatOne.Source("ButtonMapaPlayers"));
        }

        [Fact]
        public void ATileThatFillsAnArmUpToItsLastSlotWinsOnBothPhones()
        {
            Phone seatOne = SeatOne();
            Phone[] seats = { seatOne, SeatTwo(seatOne) };
            // k runs from 0 to 26, which gives 27 moves. Even k is seat one's move and odd k is
            // seat two's, and each move is entered on the other phone at once. Chain(k) gives the
            // tile for slot pk.
            for (int k = 0; k <= 26; k++)
            {
                seats[k % 2].Deal(1, Tile(Chain(k)));
                if (k == 26)
                {
                    // At k = 26 it is seat one's turn, and clearing the rest of its hand makes the
                    // tile in column 1 its last one.
                    seats[0].EmptyHandFrom(2);
                }
                Play(seats[k % 2], 1, "p" + k.ToString("00"));
                Enter(seats[1 - k % 2], Code(seats[k % 2]));
            }

            // The winning code starts with W, and seat two's copy credits player 1 with a score of
            // 1.
            Assert.StartsWith("W", Code(seats[0]));
            Assert.Equal("1", seats[1].Get<Label>("textBlockScorePlayer1").Text);
            Assert.Equal(seats[0].Source("p26"), seats[1].Source("p26"));
            // No new open slot appears after the win.
            Assert.Null(seats[1].Source("p27"));
        }

        [Fact]
        public void ADrawPassedOnLeavesTheOtherBoneyardAndRepairPutsItBack()
        {
            Phone seatOne = SeatOne();
            Phone seatTwo = SeatTwo(seatOne);
            string pips = Open(seatOne, seatTwo);
            string opening = Code(seatOne);
            int drawn = DrawAndPass(seatTwo, pips);

            Enter(seatOne, Code(seatTwo));
            // Entering the draw-and-pass code removes the drawn tile from seat one's boneyard as
            // well, so 14 becomes 13.
            Assert.DoesNotContain(drawn, seatOne.Tiles("imagemMorto"));
            Assert.Equal(13, seatOne.Tiles("imagemMorto").Length);
            Assert.Equal("MapaPlayers1.png", seatOne.Source("ButtonMapaPlayers"));

            // Repair, confirmed with "Yes", is expected to undo the last entered code: the tile
            // goes back, the code returns to the opening, and the turn and entry go back to seat
            // two.
            seatOne.Run("tap imageRepair", "Yes");
            Assert.Contains(drawn, seatOne.Tiles("imagemMorto"));
            Assert.Equal(14, seatOne.Tiles("imagemMorto").Length);
            Assert.Equal(opening, Code(seatOne));
            Assert.Equal("MapaPlayers2.png", seatOne.Source("ButtonMapaPlayers"));
            Assert.True(seatOne.Get<Entry>("textBoxJogada2").IsVisible);
        }

        [Fact]
        public void RepairPutsTheBoardBackAndTheMoveCanBeEnteredAgain()
        {
            Phone seatOne = SeatOne();
            Phone seatTwo = SeatTwo(seatOne);
            string pips = Open(seatOne, seatTwo);
            string opening = Code(seatOne);
            // A tile other than the opening that has its first pip, so it fits slot p28.
            seatTwo.Deal(1, Enumerable.Range(1, 28).First(n => n != Tile(pips) && Pips(n).Contains(pips[0])));
            Play(seatTwo, 1, "p28");
            // The unplayed list is taken before the move is entered, as the state that repair must
            // bring back.
            var unplayed = seatOne.Unplayed().ToList();
            Enter(seatOne, Code(seatTwo));

            seatOne.Run("tap imageRepair", "Yes");
            Assert.Equal(unplayed, seatOne.Unplayed());
            // Repair also rewrites the saved list of unplayed tiles, joined with ";".
            Assert.Equal(string.Join(";", unplayed), DependencyService.Get<IPlatformPreferences>().GetSettings("listaFinalPedrasSelecionadas"));
            // p28 goes back to the placeholder, and the p29 slot the move opened is cleared.
            Assert.Equal("PHPosicao.png", seatOne.Source("p28"));
            Assert.Null(seatOne.Source("p29"));
            Assert.Equal(opening, Code(seatOne));
            Assert.False(seatOne.Get<Image>("imageRepair").IsVisible);

            // The same code is accepted again after repair and lands just as seat two placed it.
            Enter(seatOne, Code(seatTwo));
            Assert.Equal(seatTwo.Source("p28"), seatOne.Source("p28"));
            Assert.Equal("MapaPlayers1.png", seatOne.Source("ButtonMapaPlayers"));
        }

        [Fact]
        public void ACodeAlreadyShownTooShortOrNotMatchingAnOpenEndIsRefused()
        {
            Phone seatOne = SeatOne();
            Phone seatTwo = SeatTwo(seatOne);
            string pips = Open(seatOne, seatTwo);
            int drawn = DrawAndPass(seatTwo, pips);
            string draw = Code(seatTwo);

            // Each refused code must play the error sound: seat one's own shown code, a code too
            // short, a W code too short, and the draw code with its first three characters
            // replaced by zeros.
            Assert.Contains("sound: Error.wav", Enter(seatOne, Code(seatOne)));
            Assert.Contains("sound: Error.wav", Enter(seatOne, "12"));
            Assert.Contains("sound: Error.wav", Enter(seatOne, "W12"));
            Assert.Contains("sound: Error.wav", Enter(seatOne, "000" + draw.Substring(3)));
            // After the refusals nothing has changed: the boneyard still has 14 tiles, the turn is
            // still seat two's, the entry is cleared, and no last tile is saved.
            Assert.Equal(14, seatOne.Tiles("imagemMorto").Length);
            Assert.Equal("MapaPlayers2.png", seatOne.Source("ButtonMapaPlayers"));
            Assert.Equal("", seatOne.Get<Entry>("textBoxJogada2").Text);
            Assert.Null(DependencyService.Get<IPlatformPreferences>().GetSettings("numeroUltimaPedra"));

            Enter(seatOne, draw);
            Assert.Equal(13, seatOne.Tiles("imagemMorto").Length);
            // The accepted draw code stores the drawn tile as the last tile, while the penultimate
            // tile stays unset.
            Assert.Equal(drawn.ToString(), DependencyService.Get<IPlatformPreferences>().GetSettings("numeroUltimaPedra"));
            Assert.Null(DependencyService.Get<IPlatformPreferences>().GetSettings("numeroPenultimaPedra"));
        }

        [Fact]
        public void ASeatRestartedOnAnotherDayStillDealsTheNextGameFromTheFile()
        {
            string tz = Environment.GetEnvironmentVariable("TZ");
            try
            {
                // Etc/GMT+12 is UTC-12 and Etc/GMT-12 is UTC+12. They are 24 hours apart, so the
                // two phones always see different days of the month.
                Day("Etc/GMT+12");
                Phone seatOne = SeatOne();
                Phone seatTwo = SeatTwo(seatOne);

                Day("Etc/GMT-12");
                // The "OK" answer is for the restarted phone's first prompt. The restart reads
                // seat two's data folder on the other day.
                Phone restarted = TestPhone.Start(seatTwo.DataFolder, "OK");
                restarted.Run("tap ButtonConfigScore", "tap buttonNewGame", "Yes");
                seatOne.Run("tap ButtonConfigScore", "tap buttonNewGame", "Yes");

                // Both phones deal game 2 from the file, so the restarted seat must reach the same
                // boneyard as seat one despite the different day.
                Assert.Equal("Game2", restarted.Get<Label>("LabelNumberGame").Text);
                Assert.Equal(7, restarted.Tiles("imagemPedra").Length);
                Assert.Equal(seatOne.Tiles("imagemMorto"), restarted.Tiles("imagemMorto"));
            }
            finally
            {
                // The finally block puts back the machine's zone even when an assertion fails, so
                // later tests are not run in the shifted zone.
                Day(tz);
            }
        }

        [Fact]
        public void ARestartBringsTheGameBackAndAMoveTypedAfterItLandsAsBefore()
        {
            Phone seatOne = SeatOne();
            Phone seatTwo = SeatTwo(seatOne);
            string pips = Open(seatOne, seatTwo);

            // A restart on seat one's data folder, in the middle of game 1 while seat two's reply
            // is awaited.
            Phone restarted = TestPhone.Start(seatOne.DataFolder, "OK");
            Assert.Equal(seatOne.Tiles("imagemPedra"), restarted.Tiles("imagemPedra"));
            Assert.Equal(seatOne.Tiles("imagemMorto"), restarted.Tiles("imagemMorto"));
            foreach (string name in new[] { "p00", "p01", "p28", "ButtonMapaPlayers" })
            {
                Assert.Equal(seatOne.Source(name), restarted.Source(name));
            }
            Assert.Equal(Code(seatOne), Code(restarted));
            Assert.Equal("Game1", restarted.Get<Label>("LabelNumberGame").Text);
            Assert.Equal("Player1", restarted.Get<Label>("LabelNumberPlayer").Text);
            // The restarted seat shows the entry again, waiting for seat two's move.
            Assert.True(restarted.Get<Entry>("textBoxJogada2").IsVisible);

            seatTwo.Deal(1, Tile(pips[1] + "" + pips[1]));
            Play(seatTwo, 1, "p01");
            Enter(restarted, Code(seatTwo));
            Assert.Equal(seatTwo.Source("p01"), restarted.Source("p01"));
            Assert.Equal(seatTwo.Get<Image>("p02").ClassId, restarted.Get<Image>("p02").ClassId);
            Assert.Equal("MapaPlayers1.png", restarted.Source("ButtonMapaPlayers"));
        }
    }
}
