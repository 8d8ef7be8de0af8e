/*
 * A dialog that reads a shared WizardSettings object, lets the user edit project titles, language,
 * category, API contexts and options, and writes the choices back into the same object. The caller
 * constructs it with the settings, calls SetFrom to fill the controls, shows it, and then calls
 * SetTo, which reads the controls that SetFrom filled. The contexts list is filled in the same
 * order as Settings.Contexts, and SetTo and the ItemChecked handler both depend on that order to
 * copy check marks back by index. Checking or unchecking a context rebuilds the options list,
 * because each option can depend on one context.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using EnvDTE;

namespace Autodesk.TELRETIA.ProjectWizard
{
    internal partial class TELRETIAWizard : Form
    {
        private WizardSettings Settings;

        public TELRETIAWizard(WizardSettings SettingsRef)
        {
            Settings = SettingsRef;
            InitializeComponent();
        }
        
        public void SetFrom(bool DevEnv, ref Dictionary<string, string> replacementsDictionary)
        {
            // The replacements dictionary must contain "$projectname$", or the dictionary indexer
            // throws.
            Text += " - " + replacementsDictionary["$projectname$"];
            textBoxDsc.Text = Settings.Texts["MyExtension"];
            textBoxFullDsc.Text = Settings.Texts["MyExtension"] + " (" + replacementsDictionary["$projectname$"] + ")";
            // Both indices start at 1, so if neither culture name matches a key, the second
            // language in the list is selected.
            int SelectedDefault = 1;
            int SelectedDev = 1;
            int cont = 0;
            // cont counts items as they are added, so it equals each language's index in the combo
            // box.
            foreach (string key in Settings.SupportedLanguages.Keys)
            {
                comboBoxLanguages.Items.Add(Settings.SupportedLanguages[key]);
                if(key == Settings.BaseCultureInfoName)
                    SelectedDefault = cont;
                if (key == Settings.DefaultCultureInfoName)
                    SelectedDev = cont;
                cont++;
            }
            // In the development environment the entry matching DefaultCultureInfoName is chosen;
            // otherwise the one matching BaseCultureInfoName is chosen.
            comboBoxLanguages.SelectedIndex = DevEnv?SelectedDev:SelectedDefault;

            // This runs before the contexts list is filled, so the option filter reads the Checked
            // values stored in Settings.Contexts.
            RefreshOptions();
            
            foreach (string key in Settings.Categories.Keys)
            {
                comboBoxCategory.Items.Add(Settings.Categories[key]);
            }
            // Setting the index raises SelectedIndexChanged, which copies the first category key
            // into the id box and locks it.
            comboBoxCategory.SelectedIndex = 0;

            for (cont = 0; cont < Settings.Contexts.Count; cont++)
            {
                ListViewItem item = new ListViewItem(Settings.Contexts[cont].Description);
                // The Tag keeps the context's condition string, which SetTo joins into the
                // compilation defines.
                item.Tag = Settings.Contexts[cont].Condition;
                item.Checked = Settings.Contexts[cont].Checked;
                listViewContexts.Items.Add(item);
            }
        }

        private void RefreshOptions()
        {
            SuspendLayout();

            listViewOptions.Items.Clear();
            foreach (ProjectOption option in Settings.Options)
            {
                bool bAdd = true;
                // An option with no context is always listed; an option whose context name matches
                // no entry is also listed; only a matching, unchecked context hides it.
                if (!string.IsNullOrEmpty(option.Context))
                {
                    foreach (ContextData context in Settings.Contexts)
                    {
                        if (context.Name == option.Context)
                        {
                            if (!context.Checked)
                            {
                                bAdd = false;
                            }
                            break;
                        }
                    }
                }
                if (bAdd)
                {
                    ListViewItem item = listViewOptions.Items.Add(option.Description);
                    item.Tag = option.Name;
                    // The check mark comes from the stored Supported flag, so a rebuild drops any
                    // option checks the user made that SetTo has not yet saved.
                    item.Checked = option.Supported;
                }
            }

            ResumeLayout();
        }
        
        public void SetTo(ref Dictionary<string, string> replacementsDictionary)
        {
            // The language is matched by its display text; if nothing matches,
            // CurrentCultureInfoName keeps its previous value.
            foreach (string key in Settings.SupportedLanguages.Keys)
            {
                if (Settings.SupportedLanguages[key] == comboBoxLanguages.Text)
                {
                    Settings.CurrentCultureInfoName = key;
                    break;
                }
            }
            Settings.ProjectName = replacementsDictionary["$projectname$"];
            Settings.ModuleDescription = textBoxDsc.Text;
            Settings.ModuleFullDescription = textBoxFullDsc.Text;
            Settings.ModuleCategoryName = textBoxCategoryId.Text;
            // The description is the combo box text, so it can be a name the user typed rather
            // than one from the list.
            Settings.ModuleCategoryDescription = comboBoxCategory.Text;
            // The defines are rebuilt from empty each time, so calling SetTo twice does not repeat
            // conditions.
            Settings.CompillationConditionsDefines = "";
            Settings.AddSetup = checkBoxSetup.Checked;

            // Only options currently listed are updated, so options hidden by an unchecked context
            // keep their earlier Supported value.
            for (int cont = 0; cont < listViewOptions.Items.Count; cont++)
            {
                ListViewItem item = listViewOptions.Items[cont];
                foreach (ProjectOption option in Settings.Options)
                {
                    if (option.Name == (string)item.Tag)
                    {
                        option.Supported = item.Checked;
                        break;
                    }
                }
            }

            // The item at index cont is assumed to be Settings.Contexts[cont]. Example: if
            // contexts with conditions "A", "B" and "C" have the first and third checked, the
            // defines become "A;C".
            for (int cont = 0; cont < listViewContexts.Items.Count; cont++)
            {
                ListViewItem item = listViewContexts.Items[cont];
                Settings.Contexts[cont].Checked = item.Checked;
                if (item.Checked)
                {
                    if (Settings.CompillationConditionsDefines != "")
                    {
                        Settings.CompillationConditionsDefines += ";";
                    }
                    Settings.CompillationConditionsDefines += (string)item.Tag;
                }
            }
        }

        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void buttonGenerate_Click(object sender, EventArgs e)
        {
            // The button's DialogResult is OK, so closing here ends the dialog with that result.
            this.Close();
        }

        private void comboBoxCategory_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The selected index is mapped back to a key by walking Categories.Keys in the same
            // order used to fill the combo box.
            if (comboBoxCategory.SelectedIndex >= 0)
            {
                int cont = 0;
                foreach (string key in Settings.Categories.Keys)
                {
                    if (cont == comboBoxCategory.SelectedIndex)
                    {
                        textBoxCategoryId.Text = key;
                        // A category picked from the list keeps its own key, so the id box is
                        // locked and drawn with the button-face color.
                        textBoxCategoryId.Enabled = false;
                        textBoxCategoryId.BackColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.ButtonFace);
                        break;
                    }
                    cont++;
                }
            }
        }

        private void textBoxCategoryId_TextChanged(object sender, EventArgs e)
        {

        }

        private void comboBoxCategory_TextUpdate(object sender, EventArgs e)
        {
            // Only the first typed change after a list selection makes a new GUID id, so further
            // typing keeps that id.
            if (!textBoxCategoryId.Enabled)
            {
                textBoxCategoryId.Text = Guid.NewGuid().ToString();
                textBoxCategoryId.Enabled = true;
                textBoxCategoryId.BackColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.Window);
            }
        }

        private void checkedListBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void listViewContexts_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            // Every context's check is copied by index before the options are rebuilt, because
            // RefreshOptions reads Settings.Contexts and not the list view.
            for (int cont = 0; cont < listViewContexts.Items.Count; cont++)
            {
                ListViewItem item = listViewContexts.Items[cont];
                Settings.Contexts[cont].Checked = item.Checked;
            }
            RefreshOptions();
        }
    }
}
