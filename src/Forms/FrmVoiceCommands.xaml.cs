/*
 * Lets the user browse and edit the voice command list in a WPF window. The grid shows a sorted
 * copy of BsVoiceCommandManager.m_VoiceCommandList. Selecting a row fills the category, command,
 * response and key-in boxes and the product radio buttons, and the add, update and delete buttons
 * build or match BsVoiceCommand values against that copy. Each successful edit goes through
 * UpdateVoiceCommands, which writes the copy back to the manager, restarts the recognition engine
 * and rebinds the grid. Five built-in phrases count as system commands and cannot be added,
 * updated or deleted. Selection state lives in static fields shared by every instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MSVoiceCommands.Forms
{
    /// <summary>
    /// Interaction logic for FrmVoiceCommands.xaml
    /// </summary>
    public partial class FrmVoiceCommands : Window
    {
        //----------- Local variables----------
        private static BsVoiceCommand m_SelectedVoiceCommand = null;
        /// <summary>
        /// Set by the constructor, so it refers to the most recently created window, which other
        /// code can reach to call CloseWindow.
        /// </summary>
        public static FrmVoiceCommands m_Instance = null;
        /// <summary>
        /// Working copy bound to the grid; edits change only this list until UpdateVoiceCommands
        /// copies it back to the manager.
        /// </summary>
        private static List<BsVoiceCommand> m_VoiceCommandList = new List<BsVoiceCommand>();
        /// <summary>
        /// Rows in the current multi-selection, rebuilt on every SelectedCellsChanged; Delete uses
        /// it when more than one row is selected.
        /// </summary>
        List<BsVoiceCommand> m_SelectedVoiceCommands = new List<BsVoiceCommand>();
        public bool m_bIsOpened = false;
        /// <summary>
        /// Grid index of the last selected row, used to select a row again after the grid is
        /// rebound.
        /// </summary>
        private int m_nSelectedRowId = 0;
        /// <summary>
        /// Product name that new or updated commands are stored under, taken from the checked radio
        /// button's caption or from the selected row.
        /// </summary>
        private string m_CurrentProduct = "";
        /// <summary>
        /// True when the single or multiple selection includes a system command; Delete and Update
        /// refuse to act while it is set.
        /// </summary>
        private static bool m_bIsSystemCommandSelected = false;

        //---------------------------------------------------------------------------
        public FrmVoiceCommands()
        {
            m_Instance = this; // to close form  when needed
            InitializeComponent();
        }

        /// <summary>
        /// This will read voice command list and add it to the context of data grid
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Cleared again by both Closing and Closed, so callers can tell whether the window is
            // showing.
            m_bIsOpened = true;
            try
            {
                // The captions come first, so the first row's product can be matched to them.
                rbCurrentApp.Content = BsVoiceCommandManager.m_sCurrentApplicationName;
                rbMicroStation.Content = BsVoiceCommandManager.m_sMicroStationPorductName;
                SetDataGridViewSource();
                // When the current application is the same product as rbMicroStation, compared
                // case-insensitively, rbCurrentApp is hidden and rbMicroStation is checked.
                if (BsVoiceCommandManager.m_sCurrentApplicationName.ToLower() == BsVoiceCommandManager.m_sMicroStationPorductName.ToLower())
                {
                    rbCurrentApp.Visibility = Visibility.Hidden;
                    rbMicroStation.IsChecked = true;
                }
                // Runs after the radio buttons are settled, so m_CurrentProduct matches whichever
                // one ends up checked.
                UpdateTargetProductName();
                Icon = ToolUtilities.GetIconImageSource();
            }
            catch
            {
                ToolUtilities.ShowMessage("Error while displaying commands help");
                return;
            }
        }

        //------------------------------------------
        private void UpdateTargetProductName()
        {
            try
            {
                // Both buttons are tested in turn; if neither is checked, m_CurrentProduct keeps
                // its previous value.
                if (rbMicroStation.IsChecked == true)
                {
                    m_CurrentProduct = rbMicroStation.Content.ToString();
                }
                if (rbCurrentApp.IsChecked == true)
                {
                    m_CurrentProduct = rbCurrentApp.Content.ToString();
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }
        //------------------------------------------
        private void SetDataGridViewSource()
        {
            try
            {
                // The command files are read only when the manager list is empty; if it is still
                // empty afterwards, the grid keeps its old source.
                if (BsVoiceCommandManager.m_VoiceCommandList.Count <= 0)
                {
                    BsVoiceCommandManager.ReadVoiceCommands();
                }
                if (BsVoiceCommandManager.m_VoiceCommandList.Count > 0)
                {
                    // A copy is bound so that the sort below and local edits do not reorder or
                    // change the manager's list directly.
                    m_VoiceCommandList = new List<BsVoiceCommand>(BsVoiceCommandManager.m_VoiceCommandList);
                    // Sorting uses BsVoiceCommand's default ordering; if Sort throws, the catch
                    // only traces it and the grid is not rebound.
                    m_VoiceCommandList.Sort();
                    dgvHelp.ItemsSource = m_VoiceCommandList;
                    if (dgvHelp.Items != null)
                    {
                        // Reselects the row at m_nSelectedRowId, which is 0 on first load, so the
                        // first command is shown in the boxes.
                        SetSelectedRowValuesToTextBox();
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }
        //-----------------------------------------
        private void DgvHelp_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The command under the current cell is handed to the manager to be spoken; any
                // exception on the way shows the error message instead.
                BsVoiceCommand cmd = (BsVoiceCommand)dgvHelp.CurrentCell.Item;
                BsVoiceCommandManager.SpeakCommand(cmd);
            }
            catch
            {
                ToolUtilities.ShowMessage("Error while generating command response");
                return;
            }
        }
        //--------------------------------------
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            m_bIsOpened = false;
        }
        //--------------------------------------
        private void Window_Closed(object sender, EventArgs e)
        {
            try
            {
                m_bIsOpened = false;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }
        //--------------------------------------
        public void CloseWindow()
        {
            Close();
        }
        private void DgvHelp_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            try
            {
                DataGridRow row = e.Row;
                BsVoiceCommand voiceCommand = row.Item as BsVoiceCommand;
                // Each row's background is chosen by the manager for its command as the grid
                // creates or reuses the row.
                row.Background = BsVoiceCommandManager.GetColorForGivenCommand(voiceCommand);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }
        private void BtnAddCommand_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only the category is trimmed; the command, response and key-in are rejected only
                // when exactly empty, so whitespace-only text passes.
                if (tbCategory.Text.Trim() == "" || tbCommand.Text == "" || tbResponse.Text == "" || tbKeyIn.Text == "")
                {
                    ToolUtilities.ShowMessage("Please enter all fields for command to be added.");
                    return;
                }
                BsVoiceCommand cmd = new BsVoiceCommand(m_CurrentProduct, tbCategory.Text, tbCommand.Text, tbResponse.Text, tbKeyIn.Text);
                // List.Contains uses EqualityComparer<BsVoiceCommand>.Default, so duplicates are
                // judged by BsVoiceCommand's own equality, not by reference.
                if (!m_VoiceCommandList.Contains(cmd))
                {
                    // The typed command is checked, not the selected row, whose flag stays for
                    // Update and Delete.
                    if (IsSystemCommand(tbCommand.Text))
                    {
                        // The match is case-insensitive, so typing hello is refused just like
                        // Hello.
                        MessageBox.Show("You can not add a voice command with same Command field. Please modify"
                            + " the Command field other and try again.", "Add Command",
                            MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }
                    // The new command is appended; UpdateVoiceCommands sorts it into place before
                    // rebinding.
                    m_VoiceCommandList.Add(cmd);
                    UpdateVoiceCommands();
                    ToolUtilities.ShowMessage("Command added to command list.");
                }
                else
                {
                    ToolUtilities.ShowMessage("Command to be added is already present in the list.");
                    return;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }
        //---------------------------------------
        private void BtnDeleteCommand_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // With more than one row selected, the multi-selection path runs and the text
                // boxes are ignored; one row or none falls through to the single-command path.
                if (m_SelectedVoiceCommands.Count > 1)
                {
                    // SelectedCellsChanged sets this flag if any selected row is a system command,
                    // so one such row blocks the whole batch.
                    if (m_bIsSystemCommandSelected)
                    {
                        MessageBox.Show("One of the System command is selected which can't be deleted. Please select other set of commands and try again.", "Delete Commands",
                            MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }
                    MessageBoxResult result = MessageBox.Show("Do you want to delete all selected commands.", "Delete Commands", MessageBoxButton.YesNo,
                        MessageBoxImage.Question);
                    if (result == MessageBoxResult.No)
                    {
                        return;
                    }
                    foreach (BsVoiceCommand cmd in m_SelectedVoiceCommands)
                    {
                        // Remove drops the first equal entry from the working copy; the manager
                        // sees the change only in UpdateVoiceCommands.
                        m_VoiceCommandList.Remove(cmd);
                    }
                    UpdateVoiceCommands();
                    ToolUtilities.ShowMessage("Selected commands are deleted from command list.");
                    return;
                }
                if (m_SelectedVoiceCommand == null)
                {
                    ToolUtilities.ShowMessage("Select a command to be deleted.");
                    return;
                }
                if (m_bIsSystemCommandSelected)
                {
                    MessageBox.Show("You can not delete this System command.", "Delete Commands",
                        MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
                MessageBoxResult deleteResult = MessageBox.Show("Do you want to delete selected command.",
                    "Delete Command", MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (deleteResult == MessageBoxResult.No)
                {
                    return;
                }
                // The single-row path rebuilds the command from the text boxes. It must match the
                // selected command that the check above cleared; if any field was edited after
                // selection, no match is found and nothing is deleted.
                BsVoiceCommand cmdToDelete = new BsVoiceCommand(m_CurrentProduct, tbCategory.Text, tbCommand.Text, tbResponse.Text, tbKeyIn.Text);
                // EqualityComparer.Default is the same comparison that Contains and Remove use, so
                // a match here also means Remove will find the entry.
                if (EqualityComparer<BsVoiceCommand>.Default.Equals(cmdToDelete, m_SelectedVoiceCommand) && m_VoiceCommandList.Contains(cmdToDelete))
                {
                    m_VoiceCommandList.Remove(cmdToDelete);
                    UpdateVoiceCommands();
                    ToolUtilities.ShowMessage("Command deleted from command list.");
                }
                else
                {
                    ToolUtilities.ShowMessage("Command to be deleted is not present in command list. Please select a Command to Delete");
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }
        private void BtnUpdateCommand_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (m_SelectedVoiceCommand == null)
                {
                    ToolUtilities.ShowMessage("Select a command to be updated.");
                    return;
                }
                if (m_bIsSystemCommandSelected)
                {
                    MessageBox.Show("You can not update this System command.", "Update Commands", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
                // The selected object must still be in the working copy before it can be replaced.
                if (m_VoiceCommandList.Contains(m_SelectedVoiceCommand))
                {
                    // Category is compared case-insensitively, so changing Views to views is
                    // allowed but changing it to a different word is refused.
                    if (m_SelectedVoiceCommand.Category.ToLower().Equals(tbCategory.Text.ToLower()))
                    {
                        // Unlike Add, Update also requires a non-blank product, and
                        // ClearTextBoxText empties that product after every save.
                        if (m_CurrentProduct.Trim() == "" || tbCategory.Text.Trim() == "" || tbCommand.Text == "" || tbResponse.Text == "" || tbKeyIn.Text == "")
                        {
                            ToolUtilities.ShowMessage("Please enter all fields for command to be updated.");
                            return;
                        }
                        BsVoiceCommand cmd = new BsVoiceCommand(m_CurrentProduct, tbCategory.Text, tbCommand.Text, tbResponse.Text, tbKeyIn.Text);
                        // The old entry is removed and the rebuilt one appended;
                        // UpdateVoiceCommands re-sorts, so an edited command may move to a
                        // different row.
                        m_VoiceCommandList.Remove(m_SelectedVoiceCommand);
                        m_VoiceCommandList.Add(cmd);
                        UpdateVoiceCommands();
                        ToolUtilities.ShowMessage("Updated command in commands list.");
                    }
                    else
                    {
                        ToolUtilities.ShowMessage("Categrory field should not be modified.");
                        return;
                    }
                }
                else
                {
                    ToolUtilities.ShowMessage("Command to be updated is not present in command list.");
                    return;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }
        //-----------------------------------------
        private void DgvHelp_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // The flag is reset before anything that can throw, so a failed read leaves it
                // false.
                m_bIsSystemCommandSelected = false;
                // When the selection is cleared, as while the grid is rebound, SelectedItem is
                // null and reading Application throws; the catch traces it and the boxes keep
                // their text.
                m_SelectedVoiceCommand = (BsVoiceCommand)dgvHelp.SelectedItem;
                m_CurrentProduct = m_SelectedVoiceCommand.Application;
                tbCategory.Text = m_SelectedVoiceCommand.Category;
                tbResponse.Text = m_SelectedVoiceCommand.Response;
                tbCommand.Text = m_SelectedVoiceCommand.Command;
                tbKeyIn.Text = m_SelectedVoiceCommand.KeyIn;
                m_nSelectedRowId = dgvHelp.SelectedIndex;
                // If this changes which radio button is checked, that button's Checked handler
                // sets m_CurrentProduct to its caption.
                SelectRadioButtonBasedOnProductName(m_CurrentProduct);
                dgvHelp.ScrollIntoView(dgvHelp.SelectedItem);
                CheckIfSystemCommandSelected(m_SelectedVoiceCommand.Command);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }
        //--------------------------------------------
        private static void CheckIfSystemCommandSelected(string command)
        {
            m_bIsSystemCommandSelected = false;
            if (IsSystemCommand(command))
            {
                m_bIsSystemCommandSelected = true;
            }
        }
        //--------------------------------------------
        private static bool IsSystemCommand(string command)
        {
            // Case-insensitive comparison against the five built-in phrases; no trimming is done,
            // so a phrase with extra spaces does not match.
            return command.ToLower() == "Take a break".ToLower() ||
                command.ToLower() == "Stop Voice Command".ToLower() ||
                command.ToLower() == "Hello".ToLower() ||
                command.ToLower() == "Show Commands".ToLower() ||
                command.ToLower() == "Hide Commands".ToLower();
        }
        //----------------------------------------
        private void UpdateVoiceCommands()
        {
            try
            {
                // The manager receives its own copy of the sorted list, so later edits here do not
                // touch it until the next save.
                m_VoiceCommandList.Sort();
                BsVoiceCommandManager.m_VoiceCommandList = new List<BsVoiceCommand>(m_VoiceCommandList);
                // The selection and text boxes are cleared before the rebind so the old command
                // cannot be acted on again.
                m_SelectedVoiceCommand = null;
                ClearTextBoxText();
                // The engine is stopped and restarted only after the manager list has been
                // replaced.
                BsVoiceCommandManager.StopVoiceRecognitionEngine(false);
                BsVoiceCommandManager.StartVoiceRecognitionEngine(false);
                // Rebinding runs SetSelectedRowValuesToTextBox, which selects the row at
                // m_nSelectedRowId; after deleting row 3 of 10, row 3 now shows the command that
                // followed it.
                SetDataGridViewSource();
                dgvHelp.SelectedIndex = m_nSelectedRowId;
                dgvHelp.SelectedItem = m_SelectedVoiceCommand;
                dgvHelp.ScrollIntoView(dgvHelp.SelectedItem);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }
        //-----------------------------------------
        private void BtnRestCommand_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Reset discards typed edits by reloading the boxes from the row at
                // m_nSelectedRowId.
                SetSelectedRowValuesToTextBox();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }
        //-----------------------------------------------
        private void ClearTextBoxText()
        {
            // Because the product is cleared too, Update refuses to save until a row is selected
            // or a radio button is checked again.
            m_CurrentProduct = "";
            tbCategory.Text = "";
            tbResponse.Text = "";
            tbCommand.Text = "";
            tbKeyIn.Text = "";
        }
        //-----------------------------------------------
        private void SetSelectedRowValuesToTextBox()
        {
            try
            {
                // Reads by index from the working copy, which the grid is bound to; an index past
                // the end, as after deleting the last row, throws and is only traced.
                BsVoiceCommand command = m_VoiceCommandList[m_nSelectedRowId];
                dgvHelp.SelectedItem = command;
                SelectRadioButtonBasedOnProductName(command.Application);
                tbCategory.Text = command.Category;
                tbResponse.Text = command.Response;
                tbCommand.Text = command.Command;
                tbKeyIn.Text = command.KeyIn;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        //-----------------------------------------------------------
        private void SelectRadioButtonBasedOnProductName(string product)
        {
            try
            {
                // A blank product selects rbMicroStation. Otherwise the captions are matched
                // case-insensitively as substrings, rbMicroStation first, so a name containing
                // both captions picks rbMicroStation.
                if (product.Trim() == "")
                {
                    rbMicroStation.IsChecked = true;
                }
                else if (product.ToLower().Contains(rbMicroStation.Content.ToString().ToLower()))
                {
                    rbMicroStation.IsChecked = true;
                }
                else if (product.ToLower().Contains(rbCurrentApp.Content.ToString().ToLower()))
                {
                    rbCurrentApp.IsChecked = true;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }
        //------------------------------------
        private void DgvHelp_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            try
            {
                m_bIsSystemCommandSelected = false;
                // A fresh list is built from SelectedItems on each change, so it reflects the
                // grid's current multi-selection.
                m_SelectedVoiceCommands = new List<BsVoiceCommand>();
                IList selectedItems = dgvHelp.SelectedItems;
                foreach (object selectedItem in selectedItems)
                {
                    BsVoiceCommand cmd = selectedItem as BsVoiceCommand;
                    m_SelectedVoiceCommands.Add(cmd);
                    // Once a system command is found the check no longer runs, so later rows
                    // cannot reset the flag to false.
                    if (!m_bIsSystemCommandSelected)
                    {
                        CheckIfSystemCommandSelected(cmd.Command);
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }
        //---------------------------------------
        private void RbMS_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Checking either radio button refreshes m_CurrentProduct from the checked
                // caption.
                UpdateTargetProductName();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }
        //--------------------------------------------
        private void RbCurrentApp_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                UpdateTargetProductName();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }
        //------------------------------------
        private void RbMicroStation_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                // The tooltip shows this product's command file path and points to the
                // double-click action.
                rbMicroStation.ToolTip = BsVoiceCommandManager.m_sMicrostationCommandFile + "\nDouble click to open folder containing .vc files.";
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }
        //-------------------------------
        private void RbCurrentApp_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                rbCurrentApp.ToolTip = BsVoiceCommandManager.m_sCurrentAppCommandFile + "\nDouble click to open folder containing .vc files.";
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        private void RbMicroStation_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Both double-click handlers pass the same application data folder to Process.Start,
            // whichever product button is clicked.
            Process.Start(ToolUtilities.GetAppDataFolderPath());
        }

        private void RbCurrentApp_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Process.Start(ToolUtilities.GetAppDataFolderPath());
        }
    }
}
