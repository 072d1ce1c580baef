/*
 * Drives the main page of a started test phone with scripted commands through Run, then checks the
 * printed view tree, named views and image sources. Each test starts its own phone, so no state
 * carries over between tests. The checks cover the opening layout, the board view's zoom and back
 * button, the seat setup editor and its cancel, the help button, and the echo of recognised
 * speech.
 */
using CalraNex.StandIn;
using Xamarin.Forms;
using Xunit;

namespace CalraNex.Tests
{
    public class PageTests
    {
        [Fact]
        public void StartShowsTheMainPanelWithTheBannerInTheHeader()
        {
            Phone phone = TestPhone.Start();

            string shown = phone.Run("show");

            // Before any tap, the printed tree is expected to hold the banner and both tile grids
            // but not the board panel.
            Assert.Contains("MyBanner (ad)", shown);
            Assert.Contains("gridPedrasPrincipal", shown);
            Assert.Contains("gridMorto", shown);
            Assert.DoesNotContain("painelTabuleiro", shown);
            // Once the board is open, tapping the first hand tile is expected to report that tile
            // as hidden.
            Assert.Contains("imagemPedra1 is hidden", phone.Run("tap imagemMesa", "tap imagemPedra1"));
        }

        [Fact]
        public void BoardViewOpensZoomsAndGoesBack()
        {
            Phone phone = TestPhone.Start();

            // Two zoom-ins and one zoom-out leave one net step in, which the printed tree should
            // show as scale 1.1.
            phone.Run("tap imagemMesa", "tap botaoZoomMais", "tap botaoZoomMais", "tap botaoZoomMenos");

            Assert.True(phone.Get<StackLayout>("painelTabuleiro").IsVisible);
            Assert.Contains("painelMesa scale 1.1", phone.Run("show"));
            phone.Run("tap voltarDaMesa");
            Assert.True(phone.Get<StackLayout>("painelPrincipal").IsVisible);
            Assert.False(phone.Get<StackLayout>("painelTabuleiro").IsVisible);
        }

        [Fact]
        public void ConfigurationAddsSeatsInOrderAndCancelRestoresTheSavedSetup()
        {
            Phone phone = TestPhone.Start();

            // Seats 3 and 2 are each tapped twice, yet both end blue. So a seat's button does not
            // simply flip on each tap; its effect depends on which seats are already added.
            phone.Run("tap ButtonConfigScore", "tap buttonConfig",
                "tap imagemAddRemovePlayer3", "tap imagemAddRemovePlayer2", "tap imagemAddRemovePlayer3", "tap imagemAddRemovePlayer2");
            Assert.Equal("Player3Azul.png", phone.Source("imagemPlayer3"));
            Assert.Equal("Player2Azul.png", phone.Source("imagemPlayer2"));
            // The seat marks are exclusive: choosing seat 4 and then seat 3 leaves only seat 3
            // marked.
            phone.Run("tap imagemEscolhePlayer4", "tap imagemEscolhePlayer3");
            Assert.Equal("BotaoRadioNaoSelecionado.png", phone.Source("imagemEscolhePlayer4"));
            Assert.Equal("BotaoRadioSelecionado.png", phone.Source("imagemEscolhePlayer3"));

            // Cancel is expected to bring back the saved setup of one seat chosen as seat 1, with
            // seats 2 and 3 grey, and to hide itself.
            phone.Run("tap imagemCancelaConfig");
            Assert.Equal("Player2Cinza.png", phone.Source("imagemPlayer2"));
            Assert.Equal("Player3Cinza.png", phone.Source("imagemPlayer3"));
            Assert.Equal("BotaoRadioSelecionado.png", phone.Source("imagemEscolhePlayer1"));
            Assert.Equal("BotaoRadioNaoSelecionado.png", phone.Source("imagemEscolhePlayer3"));
            Assert.False(phone.Get<Image>("imagemCancelaConfig").IsVisible);
            // The extra "Yes" answers the new-game prompt, and the cancelled edit must not change
            // the seven-tile deal.
            phone.Run("tap buttonNewGame", "Yes");
            Assert.Equal(7, phone.Tiles("imagemPedra").Length);
        }

        [Fact]
        public void EndingAnEditShowsTheConfigButtonAndTheScoresAgain()
        {
            Phone phone = TestPhone.Start();
            string[] panel = { "buttonConfig", "textBlockScorePlayer1", "textBlockScorePlayer2", "textBlockScorePlayer3", "textBlockScorePlayer4" };

            // Both ways out of the editor, cancel and confirm with its prompt, must restore the
            // config button and all four score labels.
            phone.Run("tap ButtonConfigScore", "tap buttonConfig", "tap imagemCancelaConfig");
            Assert.All(panel, name => Assert.True(phone.Get<View>(name).IsVisible));
            phone.Run("tap buttonConfig", "tap imagemConfirmaConfig", "Yes");
            Assert.All(panel, name => Assert.True(phone.Get<View>(name).IsVisible));

            // Entering the editor a second time must print no hidden view, so nothing is left over
            // from the earlier edit.
            Assert.DoesNotContain("hidden", phone.Run("tap ButtonConfigScore", "tap buttonConfig"));
            Assert.True(phone.Get<Image>("imagemConfirmaConfig").IsVisible);
        }

        [Fact]
        public void HelpOpensTheHelpAddress()
        {
            // The help button is expected to print an open request for the help address.
            Assert.Contains("open: http://dominoes.example/help", TestPhone.Start().Run("tap ButtonHelp"));
        }

        [Fact]
        public void ARecognisedPhraseIsSpokenBack()
        {
            Phone phone = TestPhone.Start();

            Assert.Contains("speech: new game", phone.Run("say new game"));
            // The no-recognition message itself must not be spoken back.
            Assert.DoesNotContain("speech:", phone.Run("say No speech was recognised"));
        }
    }
}
