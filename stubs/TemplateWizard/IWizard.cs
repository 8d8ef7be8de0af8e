// Stand-in for Visual Studio's Microsoft.VisualStudio.TemplateWizard (IWizard, WizardRunKind), which
// no registry serves: the template wizard interface that Visual Studio calls, written from its
// callers only.
using System.Collections.Generic;
using EnvDTE;

namespace Microsoft.VisualStudio.TemplateWizard
{
    public enum WizardRunKind
    {
        AsNewItem = 1,
        AsNewProject = 2,
        AsMultiProject = 3
    }

    public interface IWizard
    {
        void BeforeOpeningFile(ProjectItem projectItem);
        void ProjectFinishedGenerating(Project project);
        void ProjectItemFinishedGenerating(ProjectItem projectItem);
        void RunFinished();
        void RunStarted(object automationObject, Dictionary<string, string> replacementsDictionary, WizardRunKind runKind, object[] customParams);
        bool ShouldAddProjectItem(string filePath);
    }
}
