/*
 * Maps the onboarding screens to navigation paths and works out which screen comes next or before
 * the current one. NextPagePath steps through the PageId numbering one screen at a time. It
 * recurses past screens that the hasApplePage and hasSilverAndFit flags exclude, then turns the
 * final id into a path string. Reaching HomePage can divert to the disclaimer page for two
 * contract codes. IsLastOnBoardPage reads the benefit name from the application store to mark the
 * final screen, and GetNextButtonText uses that result to label the forward button.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Prism.AppModel;

namespace ALNOVEX.Mobile.FitApp.OnBoarding.Helpers
{

    [SuppressMessage("", "SA1118", Justification = "Needs refactoring")]
    [SuppressMessage("", "SA1201", Justification = "Needs refactoring")]
    [SuppressMessage("", "SA1310", Justification = "Needs refactoring")]
    public static class OnBoardPages
    {
        public const string NextPage = "";
        public const string OnBoardWelcomePage = "/OnBoardWelcomePage";
        public const string OnBoardLocationInfoPage = "/OnBoardLocationInfoPage";
        public const string EnableNotificationsPage = "/EnableNotificationsPage";
        public const string OnBoardAppleWatchPage = "/OnBoardAppleWatchPage";
        public const string OnBoardResourceLibraryPage = "/OnBoardResourceLibraryPage";
        public const string OnBoardFitnessInfoPage = "/OnBoardFitnessInfoPage";
        public const string OnBoardInstructionPage = "/OnBoardInstructionPage";
        public const string HomePage = "/FitnessMasterDetailPage/CustomNavigationPage/$HomePage";
        public const string FitRewardsDisclaimerPage = "/FitRewardsDisclaimerPage";
        public const string PrevPage = "";
        public const string VelrabexContract_1 = "005225";
        public const string VelrabexContract_2 = "005285";

        /// <summary>
        /// Values 1 to 9 are consecutive and give the screen order. NextPage and PrevPage lie
        /// outside that range and request a direction rather than naming a screen.
        /// </summary>
        public enum PageId
        {
            NextPage = 0,
            OnBoardWelcomePage = 1,
            OnBoardLocationInfoPage = 2,
            EnableNotificationsPage = 3,
            OnBoardAppleWatchPage = 4,
            OnBoardResourceLibraryPage = 5,
            OnBoardFitnessInfoPage = 6,
            OnBoardInstructionPage = 7,
            HomePage = 8,
            FitRewardsDisclaimerPage = 9,
            PrevPage = 100,
        }

        /// <summary>
        /// Returns the path for nextPageId. When nextPageId is NextPage or PrevPage, it first
        /// resolves the neighbour of currentPageId in that direction. Each skip recurses with the
        /// current id moved one step, so several excluded screens in a row are all passed over. Any
        /// id without a case below yields string.Empty.
        /// </summary>
        public static string NextPagePath(PageId currentPageId, PageId nextPageId, bool hasApplePage, bool hasSilverAndFit, bool hasActiveAndFit, string[] contracts = null)
        {
            // Neighbours come from plain integer arithmetic on the enum, so they depend on the
            // consecutive numbering of the screens.
            var prevOnboardPageId = (PageId)(currentPageId - 1);
            var nextOnboardPageId = (PageId)(currentPageId + 1);

            switch (nextPageId)
            {
                // Example: current EnableNotificationsPage (3) with both flags false. Next is 4,
                // which is skipped because there is no Apple page. Recursing from 4 gives next 5,
                // which is skipped because hasSilverAndFit is false. Recursing from 5 gives next
                // 6, which returns "/OnBoardFitnessInfoPage".
                case PageId.NextPage:
                    if (nextOnboardPageId == PageId.OnBoardAppleWatchPage && !hasApplePage)
                    {
                        // The Apple watch screen is shown only when hasApplePage is true.
                        return NextPagePath((PageId)(currentPageId + 1), PageId.NextPage, hasApplePage, hasSilverAndFit, hasActiveAndFit, contracts);
                    }
                    else if ((nextOnboardPageId == PageId.OnBoardLocationInfoPage || nextOnboardPageId == PageId.EnableNotificationsPage || nextOnboardPageId == PageId.OnBoardInstructionPage) && hasSilverAndFit)
                    {
                        // With hasSilverAndFit, the location, notifications and instruction
                        // screens are passed over.
                        return NextPagePath((PageId)(currentPageId + 1), PageId.NextPage, hasApplePage, hasSilverAndFit, hasActiveAndFit, contracts);
                    }
                    else if (nextOnboardPageId == PageId.OnBoardResourceLibraryPage && !hasSilverAndFit)
                    {
                        // The resource library screen is shown only with hasSilverAndFit.
                        return NextPagePath((PageId)(currentPageId + 1), PageId.NextPage, hasApplePage, hasSilverAndFit, hasActiveAndFit, contracts);
                    }

                    // No skip applies, so the method resolves again with the neighbour as a
                    // concrete target, which lands in one of the cases below.
                    return NextPagePath(currentPageId, (PageId)(currentPageId + 1), hasApplePage, hasSilverAndFit, hasActiveAndFit, contracts);
                case PageId.OnBoardWelcomePage:
                    return OnBoardWelcomePage;
                case PageId.OnBoardLocationInfoPage:
                    return OnBoardLocationInfoPage;
                case PageId.EnableNotificationsPage:
                    return EnableNotificationsPage;
                case PageId.OnBoardAppleWatchPage:
                    return OnBoardAppleWatchPage;
                case PageId.OnBoardResourceLibraryPage:
                    return OnBoardResourceLibraryPage;
                case PageId.OnBoardFitnessInfoPage:
                    return OnBoardFitnessInfoPage;
                case PageId.OnBoardInstructionPage:
                    return OnBoardInstructionPage;
                case PageId.HomePage:
                    // HomePage is replaced by the disclaimer page when contracts holds either
                    // contract code. A null array goes straight to HomePage.
                    if (contracts != null)
                    {
                        if (contracts.Contains(VelrabexContract_1) || contracts.Contains(VelrabexContract_2))
                        {
                            return FitRewardsDisclaimerPage;
                        }
                    }

                    return HomePage;
                case PageId.FitRewardsDisclaimerPage:
                    return FitRewardsDisclaimerPage;
                case PageId.PrevPage:
                    // Example: current OnBoardFitnessInfoPage (6), hasSilverAndFit false,
                    // hasApplePage true. Previous is 5, the resource library, which is skipped.
                    // Recursing from 5 gives previous 4, which resolves to
                    // "/OnBoardAppleWatchPage".
                    if (prevOnboardPageId == PageId.OnBoardAppleWatchPage && !hasApplePage)
                    {
                        return NextPagePath((PageId)(currentPageId - 1), PageId.PrevPage, hasApplePage, hasSilverAndFit, hasActiveAndFit);
                    }

                    if ((prevOnboardPageId == PageId.OnBoardLocationInfoPage || prevOnboardPageId == PageId.EnableNotificationsPage || prevOnboardPageId == PageId.OnBoardInstructionPage) && hasSilverAndFit)
                    {
                        return NextPagePath((PageId)(currentPageId - 1), PageId.PrevPage, hasApplePage, hasSilverAndFit, hasActiveAndFit);
                    }
                    else if (prevOnboardPageId == PageId.OnBoardResourceLibraryPage && !hasSilverAndFit)
                    {
                        return NextPagePath((PageId)(currentPageId - 1), PageId.PrevPage, hasApplePage, hasSilverAndFit, hasActiveAndFit);
                    }

                    return NextPagePath(currentPageId, (PageId)(currentPageId - 1), hasApplePage, hasSilverAndFit, hasActiveAndFit);
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Decides whether the forward button finishes onboarding on this screen. The instruction
        /// page is always last. The fitness info page is last only for the matching benefit name.
        /// </summary>
        public static bool IsLastOnBoardPage(PageId currentPageId, IApplicationStore applicationStore)
        {
            // A missing key yields an empty benefit name, so the fitness info page is then not
            // treated as last.
            string planBenefit = applicationStore.Properties.ContainsKey("BENEFIT_NAME") ?
                                     applicationStore.Properties["BENEFIT_NAME"].ToString() : "";
            bool hasAppleWatch = applicationStore.Properties.ContainsKey("HasAppleWatch") ? (bool)applicationStore.Properties["HasAppleWatch"] : false;

            switch (currentPageId)
            {
                case PageId.OnBoardWelcomePage:
                case PageId.OnBoardLocationInfoPage:
                case PageId.EnableNotificationsPage:
                case PageId.OnBoardAppleWatchPage:
                case PageId.OnBoardResourceLibraryPage:
                    return false;
                case PageId.OnBoardFitnessInfoPage:
                    // With this benefit, the forward walk in NextPagePath skips the instruction
                    // page, which leaves the fitness info page as the final screen.
                    if (planBenefit == "HasSilverAndFit")
                    {
                        return true;
                    }

                    return false;
                case PageId.OnBoardInstructionPage:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Returns the final label only where IsLastOnBoardPage reports the last screen. Every
        /// other screen gets "Next".
        /// </summary>
        public static string GetNextButtonText(PageId currentPageId, IApplicationStore applicationStore)
        {
            if (!IsLastOnBoardPage(currentPageId, applicationStore))
            {
                return "Next";
            }
            else
            {
                return "Let's Get Started";
            }
        }
    }
}
