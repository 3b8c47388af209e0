/*
 * Decides which wizard page follows the current one, using a table keyed by page type and exit
 * kind that each instance builds in its constructor. Each key maps to an ordered list of target
 * types with optional conditions, and Process takes the first target whose condition is null or
 * returns true. Conditions are therefore evaluated at navigation time, against the model captured
 * at construction. A null page type stands for the start before any page, and a null target is
 * what Cancel and some Next exits return. NextAuto entries copy a page's Next list behind a
 * leading entry that keeps the page when automatic advancing is off.
 */
namespace FineReader.Setup.UI
{
    using System.Collections.Generic;
    using System.Linq;
    using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

    public class UiStateProcessor
    {
        /// <summary>
        /// Kinds of exit a page reports; together with the page type they form the lookup key. The
        /// underlying values, Next 0 through Repair 6, also feed State's hash code.
        /// </summary>
        public enum PageExit
        {
            Next,
            Cancel,
            Back,
            NextAuto,
            Modify,
            Uninstall,
            Repair
        }

        /// <summary>
        /// Maps each key to an ordered list of values. List order is the order in which Process
        /// tries the candidates.
        /// </summary>
        private class ConditionExitsTable<TKey, TValue>
        {
            /// <summary>
            /// Appends to the existing list for the key, or starts a new one, so repeated single
            /// adds build up candidates in call order.
            /// </summary>
            public void Add(TKey k, TValue v)
            {
                List<TValue> list;
                if (_data.TryGetValue(k, out list))
                {
                    list.Add(v);
                }
                else
                {
                    _data.Add(k, new List<TValue>() { v });
                }
            }

            public void Add(TKey k, IEnumerable<TValue> v)
            {
                // Unlike the single-value overload, this uses Dictionary.Add, so registering a
                // list under a key that already exists throws ArgumentException. The sequence is
                // copied into a new list.
                _data.Add(k, v.ToList());
            }

            public bool TryGetValue(TKey k, out List<TValue> value)
            {
                return _data.TryGetValue(k, out value);
            }

            private readonly Dictionary<TKey, List<TValue>> _data = new Dictionary<TKey, List<TValue>>();
        }

        /// <summary>
        /// Registers a whole ordered candidate list for a page and exit; that key must not already
        /// be present.
        /// </summary>
        private void AddTransition(
            System.Type current,
            PageExit exit,
            IEnumerable<System.Tuple<System.Type, System.Func<bool>>> conditions)
        {
            var state = new State(current, exit);
            Transitions.Add(state, conditions);
        }

        /// <summary>
        /// Registers one unconditional target, appending to any list already stored under the key.
        /// A null target makes this exit return null.
        /// </summary>
        private void AddTransition(
            System.Type current,
            PageExit exit,
            System.Type target)
        {
            var state = new State(current, exit);
            Transitions.Add(state, new System.Tuple<System.Type, System.Func<bool>>(target, null));
        }

        public UiStateProcessor(Model model)
        {
            InitializeTransitions(model);
        }

        /// <summary>
        /// Resolves the next page type. Example: a DetectPage on Next with HasErrors false and
        /// InstallAction Uninstall skips ErrorPage, skips RepairPage unless IsUpgradeRequired is
        /// true, and returns UninstallPage. An unknown key throws, and so does a list in which no
        /// condition holds.
        /// </summary>
        public System.Type Process(object page, PageExit next)
        {
            // A null page looks up a key with a null type, which is how the first page is reached.
            var currentPageType = page?.GetType();
            var state = new State(currentPageType, next);
            List<System.Tuple<System.Type, System.Func<bool>>> candidates;
            if (!Transitions.TryGetValue(state, out candidates))
            {
                throw new System.Exception("Invalid page transition: " + currentPageType?.ToString() + " -> " + next.ToString());
            }

            foreach (var candidate in candidates)
            {
                // The first match wins, so earlier entries take priority, and a null condition
                // always matches and serves as the fallback.
                if (candidate.Item2 == null || candidate.Item2.Invoke())
                {
                    this.Log(LogLevel.Verbose, "Page transition: " + currentPageType?.ToString() + " -> " + next.ToString() + " = " + candidate.Item1?.ToString());
                    return candidate.Item1;
                }
            }

            throw new System.Exception("Invalid page transition: " + currentPageType?.ToString() + " -> " + next.ToString() + " " + candidates?.ToString());
        }

        /// <summary>
        /// Must run after the page's Next list is registered, or it throws. The list is copied, so
        /// Next candidates added later are not seen by NextAuto.
        /// </summary>
        private void AddAutoTransitions(Model model, System.Type current, PageExit next, PageExit nextAuto = PageExit.NextAuto)
        {
            List<System.Tuple<System.Type, System.Func<bool>>> candidates;
            if (!Transitions.TryGetValue(new State(current, next), out candidates))
            {
                throw new System.Exception("Page transition not initialized: " + current?.ToString() + " -> " + next.ToString());
            }
            var autoCandidates = candidates.ToList();
            // Exclude current page if auto-navigation is disabled.
            autoCandidates.Insert(0, new System.Tuple<System.Type, System.Func<bool>>(current, () => !model.AutoGoNext));
            AddTransition(
                current,
                nextAuto,
                autoCandidates
            );
        }

        /// <summary>
        /// Lookup key for the table: two keys are equal when both page type and exit match, and a
        /// null page type is allowed.
        /// </summary>
        private class State
        {
            private readonly System.Type _page;
            private readonly PageExit _exit;

            private bool Equals(State other)
            {
                return _page == other._page && _exit == other._exit;
            }

            public override bool Equals(object obj)
            {
                if (obj is null) return false;
                if (ReferenceEquals(this, obj)) return true;
                // Exact runtime type check, so an object of any other type never compares equal.
                if (obj.GetType() != GetType()) return false;
                return Equals((State)obj);
            }

            public override int GetHashCode()
            {
                unchecked
                {
                    // Example: a null page with Next gives (0 * 397) ^ 0 = 0. The unchecked block
                    // lets the multiplication wrap instead of throwing in a checked build.
                    return ((_page != null ? _page.GetHashCode() : 0) * 397) ^ (int)_exit;
                }
            }

            public static bool operator ==(State left, State right)
            {
                // Goes through object.Equals, which handles null operands before calling the
                // override.
                return object.Equals(left, right);
            }

            public static bool operator !=(State left, State right)
            {
                return !object.Equals(left, right);
            }

            public State(System.Type page, PageExit exit)
            {
                _page = page;
                _exit = exit;
            }
        }

        /// <summary>
        /// Each instance fills its own table, so its conditions read the model it was made for.
        /// </summary>
        private readonly ConditionExitsTable<State, System.Tuple<System.Type, System.Func<bool>>> Transitions = new ConditionExitsTable<State, System.Tuple<System.Type, System.Func<bool>>>();

        /// <summary>
        /// Order between pages does not matter for lookups, but within each Init method the Next
        /// list must be registered before AddAutoTransitions for that page. Each key can be given a
        /// list only once.
        /// </summary>
        private void InitializeTransitions(Model model)
        {
            // null ->
            InitNullPage();

            InitDetectPage(model);

            InitStartPage(model);
            InitEulaPage(model);
            InitSetupTypePage(model);

            InitModifyPage();
            InitFeaturePage(model);
            InitRegularOptionsPage(model);
            InitPlanPage(model);
            InitRepairPage(model);
            InitUninstallPage();
            InitApplyPage(model);

            InitErrorPage(model);

            InitSuccessPage();
        }

        private void InitNullPage()
        {
            // The first request, with no current page, always leads to StartPage.
            AddTransition(null, PageExit.Next, typeof(StartPage));
        }

        private void InitSuccessPage()
        {
            // Closing the final page resolves to null.
            AddTransition(typeof(SuccessPage), PageExit.Cancel, default(System.Type));
        }

        private void InitErrorPage(Model model)
        {
            // Next keeps the error page on screen unless the model is in silent mode, in which
            // case the null fallback is returned.
            AddTransition(typeof(ErrorPage), PageExit.Next,
                new[]
                {
                    new System.Tuple<System.Type, System.Func<bool>>(typeof(ErrorPage), () => !model.IsSilentMode),
                    new System.Tuple<System.Type, System.Func<bool>>(null, null),
                }
            );

            AddTransition(typeof(ErrorPage), PageExit.Cancel, default(System.Type));
        }

        private void InitApplyPage(Model model)
        {
            // Back from ApplyPage leads to StartPage only in debug slides mode; otherwise no
            // candidate matches and Process throws.
            AddTransition(typeof(ApplyPage), PageExit.Back,
                new[]
                {
                    new System.Tuple<System.Type, System.Func<bool>>(typeof(StartPage), () => model.IsDebugSlidesMode)
                }
            );

            // Errors win first. Without errors, modes other than full UI end with null, and full
            // UI shows SuccessPage.
            AddTransition(typeof(ApplyPage), PageExit.Next,
                new[]
                {
                    new System.Tuple<System.Type, System.Func<bool>>(typeof(ErrorPage), () => model.HasErrors),
                    new System.Tuple<System.Type, System.Func<bool>>(null, () => !model.IsFullUIMode),
                    new System.Tuple<System.Type, System.Func<bool>>(typeof(SuccessPage), null),
                }
            );

            AddAutoTransitions(model, typeof(ApplyPage), PageExit.Next, PageExit.NextAuto);

            AddTransition(typeof(ApplyPage), PageExit.Cancel, default(System.Type));
        }

        private void InitUninstallPage()
        {
            // Removal goes straight to PlanPage with no conditions.
            AddTransition(typeof(UninstallPage), PageExit.Next, typeof(PlanPage));
            AddTransition(typeof(UninstallPage), PageExit.Cancel, default(System.Type));
        }

        private void InitRepairPage(Model model)
        {
            // An upgrade sends this flow through EulaPage first; otherwise it goes directly to
            // PlanPage.
            AddTransition(typeof(RepairPage), PageExit.Next,
                new[]
                {
                    new System.Tuple<System.Type, System.Func<bool>>(typeof(EulaPage), () => model.IsUpgradeRequired),
                    new System.Tuple<System.Type, System.Func<bool>>(typeof(PlanPage), null)
                }
            );

            AddAutoTransitions(model, typeof(RepairPage), PageExit.Next, PageExit.NextAuto);

            AddTransition(typeof(RepairPage), PageExit.Cancel, default(System.Type));
        }

        private void InitPlanPage(Model model)
        {
            // Errors found at this point divert to ErrorPage; otherwise ApplyPage follows.
            AddTransition(typeof(PlanPage), PageExit.Next,
                new[]
                {
                    new System.Tuple<System.Type, System.Func<bool>>(typeof(ErrorPage), () => model.HasErrors),
                    new System.Tuple<System.Type, System.Func<bool>>(typeof(ApplyPage), null)
                }
            );

            AddAutoTransitions(model, typeof(PlanPage), PageExit.Next, PageExit.NextAuto);

            AddTransition(typeof(PlanPage), PageExit.Cancel, default(System.Type));
        }

        private void InitFeaturePage(Model model)
        {
            // Back depends on the flow: while installing it returns to SetupTypePage, and in any
            // other case to ModifyPage.
            AddTransition(typeof(FeaturePage), PageExit.Back,
                new[]
                {
                    new System.Tuple<System.Type, System.Func<bool>>(typeof(SetupTypePage), () => model.Installing),
                    new System.Tuple<System.Type, System.Func<bool>>(typeof(ModifyPage), null)
                }
            );

            // Modifying skips RegularOptionsPage and goes to PlanPage; otherwise
            // RegularOptionsPage follows.
            AddTransition(typeof(FeaturePage), PageExit.Next,
                new[]
                {
                    new System.Tuple<System.Type, System.Func<bool>>(typeof(ErrorPage), () => model.HasErrors),
                    new System.Tuple<System.Type, System.Func<bool>>(typeof(PlanPage), () => model.Modifying),
                    new System.Tuple<System.Type, System.Func<bool>>(typeof(RegularOptionsPage), null)
                }
            );

            AddAutoTransitions(model, typeof(FeaturePage), PageExit.Next, PageExit.NextAuto);

            AddTransition(typeof(FeaturePage), PageExit.Cancel, default(System.Type));
        }

        private void InitRegularOptionsPage(Model model)
        {
            // The two conditions are complementary on ShowFeaturePage and mirror SetupTypePage's
            // Next, so Back returns to the page that led here.
            AddTransition(typeof(RegularOptionsPage), PageExit.Back,
                new[]
                {
                    new System.Tuple<System.Type, System.Func<bool>>(typeof(FeaturePage), () => model.ShowFeaturePage),
                    new System.Tuple<System.Type, System.Func<bool>>(typeof(SetupTypePage), () => !model.ShowFeaturePage)
                }
            );

            AddTransition(typeof(RegularOptionsPage), PageExit.Next,
                new[]
                {
                    new System.Tuple<System.Type, System.Func<bool>>(typeof(ErrorPage), () => model.HasErrors),
                    new System.Tuple<System.Type, System.Func<bool>>(typeof(PlanPage), null)
                }
            );

            AddTransition(typeof(RegularOptionsPage), PageExit.Cancel, default(System.Type));
        }

        private void InitModifyPage()
        {
            // ModifyPage has three exits of its own, each with one unconditional target, and no
            // Next entry, so Process throws if it reports Next.
            AddTransition(typeof(ModifyPage), PageExit.Modify,
                new[]
                {
                    new System.Tuple<System.Type, System.Func<bool>>(typeof(FeaturePage), null)
                }
            );

            AddTransition(typeof(ModifyPage), PageExit.Uninstall,
                new[]
                {
                    new System.Tuple<System.Type, System.Func<bool>>(typeof(UninstallPage), null)
                }
            );

            AddTransition(typeof(ModifyPage), PageExit.Repair,
                new[]
                {
                    new System.Tuple<System.Type, System.Func<bool>>(typeof(RepairPage), null)
                }
            );

            AddTransition(typeof(ModifyPage), PageExit.Cancel, default(System.Type));
        }

        private void InitStartPage(Model model)
        {
            // Debug slides mode jumps from the start straight to ApplyPage; otherwise EulaPage
            // follows.
            AddTransition(typeof(StartPage), PageExit.Next,
                new[]
                {
                    new System.Tuple<System.Type, System.Func<bool>>(typeof(ApplyPage), () => model.IsDebugSlidesMode),
                    new System.Tuple<System.Type, System.Func<bool>>(typeof(EulaPage), null)
                }
            );

            AddAutoTransitions(model, typeof(StartPage), PageExit.Next, PageExit.NextAuto);

            AddTransition(typeof(StartPage), PageExit.Cancel, default(System.Type));
        }

        private void InitEulaPage(Model model)
        {
            // When an upgrade is required, SetupTypePage is skipped and PlanPage follows.
            AddTransition(typeof(EulaPage), PageExit.Next,
                new[]
                {
                    new System.Tuple<System.Type, System.Func<bool>>(typeof(PlanPage), () => model.IsUpgradeRequired),
                    new System.Tuple<System.Type, System.Func<bool>>(typeof(SetupTypePage), null)
                }
            );

            AddTransition(typeof(EulaPage), PageExit.Back, typeof(StartPage));

            AddTransition(typeof(EulaPage), PageExit.Cancel, default(System.Type));
        }

        private void InitSetupTypePage(Model model)
        {
            AddTransition(typeof(SetupTypePage), PageExit.Back, typeof(EulaPage));

            // Complementary conditions on ShowFeaturePage decide whether FeaturePage is shown at
            // all.
            AddTransition(typeof(SetupTypePage), PageExit.Next,
                new[]
                {
                    new System.Tuple<System.Type, System.Func<bool>>(typeof(FeaturePage), () => model.ShowFeaturePage),
                    new System.Tuple<System.Type, System.Func<bool>>(typeof(RegularOptionsPage), () => !model.ShowFeaturePage)
                }
            );

            AddTransition(typeof(SetupTypePage), PageExit.Cancel, default(System.Type));
        }

        private void InitDetectPage(Model model)
        {
            // Order sets priority: errors first, then repair or upgrade, then uninstall, then
            // modify or an installed product, then WasModulesUsed, with StartPage as the fallback.
            // An upgrade combined with InstallAction Uninstall therefore still opens RepairPage.
            AddTransition(typeof(DetectPage), PageExit.Next,
                new[]
                {
                    new System.Tuple<System.Type, System.Func<bool>>(typeof(ErrorPage), () => model.HasErrors),
                    new System.Tuple<System.Type, System.Func<bool>>(typeof(RepairPage), () => model.InstallAction == LaunchAction.Repair || model.IsUpgradeRequired),
                    new System.Tuple<System.Type, System.Func<bool>>(typeof(UninstallPage), () => model.InstallAction == LaunchAction.Uninstall),
                    new System.Tuple<System.Type, System.Func<bool>>(typeof(ModifyPage), () => model.InstallAction == LaunchAction.Modify || model.IsProductInstalled),
                    new System.Tuple<System.Type, System.Func<bool>>(typeof(EulaPage), () => model.WasModulesUsed),
                    new System.Tuple<System.Type, System.Func<bool>>(typeof(StartPage), null)
                }
            );

            // Only DetectPage, StartPage, RepairPage, PlanPage, FeaturePage and ApplyPage get
            // NextAuto entries; any other page reporting NextAuto makes Process throw.
            AddAutoTransitions(model, typeof(DetectPage), PageExit.Next, PageExit.NextAuto);

            AddTransition(typeof(DetectPage), PageExit.Cancel, default(System.Type));
        }
    }
}
