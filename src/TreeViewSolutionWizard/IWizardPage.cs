/*
 * Contract each wizard page implements: title and help text, validation, and open and close hooks.
 */
using System;

namespace DRAVEVIO.Robotics.RSPP.Machining.TreeViewSolutionWizard {
    public interface IWizardPage {
        string GetPageTitle();

        string GetHelpDescription();

        Boolean ValidatePage();

        Boolean OpenThisPage();

        void CloseThisPage();
    }
}
