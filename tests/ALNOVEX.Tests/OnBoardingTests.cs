/*
 * Pins the onboarding page order. The next or previous page depends on whether the user has a
 * watch, which of two benefits applies and which contract numbers they hold. It also checks when a
 * page counts as the last one and what the next button then says.
 */
using System.Collections.Generic;
using ALNOVEX.Mobile.FitApp.OnBoarding.Helpers;
using Prism.AppModel;
using Xunit;
using PageId = ALNOVEX.Mobile.FitApp.OnBoarding.Helpers.OnBoardPages.PageId;

namespace ALNOVEX.Tests
{
    public class OnBoardingTests
    {
        /// <summary>
        /// Each row holds current page, watch flag, first benefit flag, contracts and expected
        /// path. For example, from notifications the next page is the watch page with a watch and
        /// fitness info without one.
        /// </summary>
        [Theory]
        [InlineData(PageId.OnBoardWelcomePage, false, false, null, "/OnBoardLocationInfoPage")]
        [InlineData(PageId.OnBoardWelcomePage, false, true, null, "/OnBoardResourceLibraryPage")]
        [InlineData(PageId.EnableNotificationsPage, true, false, null, "/OnBoardAppleWatchPage")]
        [InlineData(PageId.EnableNotificationsPage, false, false, null, "/OnBoardFitnessInfoPage")]
        [InlineData(PageId.OnBoardFitnessInfoPage, false, true, null, OnBoardPages.HomePage)]
        [InlineData(PageId.OnBoardInstructionPage, false, false, "000001,005285", "/FitRewardsDisclaimerPage")]
        [InlineData(PageId.OnBoardInstructionPage, false, false, "000001", OnBoardPages.HomePage)]
        public void NextPagePath_SkipsByBenefitWatchAndContracts(PageId current, bool hasAppleWatch, bool silverAndFit, string contracts, string expected)
        {
            // The second benefit flag is always passed as the negation of the first. Contracts are
            // split on commas, so only the row holding 005285 reaches the disclaimer page, while
            // 000001 alone goes home.
            var path = OnBoardPages.NextPagePath(current, PageId.NextPage, hasAppleWatch, silverAndFit, !silverAndFit, contracts?.Split(','));

            Assert.Equal(expected, path);
        }

        [Fact]
        public void PrevPagePath_SkipsTheSamePagesBackwards()
        {
            // Going back from the resource library with the first benefit flag true returns to
            // welcome. This is the reverse of row two, which skips forward from welcome to the
            // library; no contracts argument is passed here.
            Assert.Equal("/OnBoardWelcomePage", OnBoardPages.NextPagePath(PageId.OnBoardResourceLibraryPage, PageId.PrevPage, false, true, false));
        }

        [Theory]
        [InlineData(PageId.OnBoardFitnessInfoPage, "HasSilverAndFit", true)]
        [InlineData(PageId.OnBoardFitnessInfoPage, "HasActiveAndFit", false)]
        [InlineData(PageId.OnBoardInstructionPage, "HasActiveAndFit", true)]
        [InlineData(PageId.OnBoardWelcomePage, "HasSilverAndFit", false)]
        public void LastPage_DependsOnBenefit_AndNamesTheButton(PageId current, string benefit, bool last)
        {
            // The benefit is read from the store's BENEFIT_NAME property. Fitness info ends
            // onboarding for one benefit, and the instruction page ends it for the other.
            TestPhone.StartApp(new Dictionary<string, object> { { "BENEFIT_NAME", benefit } });
            var store = new ApplicationStore();

            Assert.Equal(last, OnBoardPages.IsLastOnBoardPage(current, store));
            // The button text follows the last-page answer: "Let's Get Started" on the last page,
            // "Next" elsewhere.
            Assert.Equal(last ? "Let's Get Started" : "Next", OnBoardPages.GetNextButtonText(current, store));
        }
    }
}
