/*
 * Provides a window for browsing, speaking, adding, updating and deleting voice commands, and
 * keeps the edits in a sorted working copy of BsVoiceCommandManager.m_VoiceCommandList. Loading
 * fills the grid from the manager, reading the commands first when its list is empty, and selects
 * the row at nSelectedRowId. Grid selection events fill the text boxes, set the target product
 * radio and record whether any selected command is one of the fixed system commands. Add, Update
 * and Delete change the working copy and then call UpdateVoiceCommands, which publishes it,
 * restarts the recognition engine and reloads the grid. Several fields are static, so a selection
 * or system-command flag set by one window instance is seen by any other.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Bentley.MicroStation.WPF;

namespace MSVoiceCommands.Forms
{
    /// <summary>
    /// Interaction logic for FrmVoiceCommandHelp.xaml
    /// </summary>
    public partial class FrmVoiceCommandHelp : Window
    {
        /// <summary>
        /// Row chosen in the grid, set by DgvHelp_SelectionChanged and cleared by
        /// UpdateVoiceCommands; while it is null, Update and single-row Delete stop with a message.
        /// </summary>
        private static BsVoiceCommand selectedVoiceCommand = null;


        /// <summary>
        /// Set by the constructor, so it refers to the most recently created window.
        /// </summary>
        public static FrmVoiceCommandHelp instance = null;
        /// <summary>
        /// Sorted working copy shown in the grid; SetDataGridViewSource replaces it with a fresh
        /// copy of the manager's list on each load.
        /// </summary>
        private static List<BsVoiceCommand> voiceCommandList = new List<BsVoiceCommand>();
        /// <summary>
        /// All rows currently selected in the grid, rebuilt by DgvHelp_SelectedCellsChanged and
        /// used by Delete when more than one row is selected.
        /// </summary>
        private List<BsVoiceCommand> selectedVoiceCommands = new List<BsVoiceCommand>();
        /// <summary>
        /// True when the single selected command, or any command in a multi-row selection, matches
        /// IsSystemCommand; Update and Delete refuse to act while it is set.
        /// </summary>
        private static bool bIsSystemCommandSelected = false;
        /// <summary>
        /// Product written into commands built from the text boxes; set from the radio captions or
        /// the selected command, and emptied by ClearTextBoxText.
        /// </summary>
        private string currentProduct = "";

        /// <summary>
        /// True from Window_Loaded until the window starts closing.
        /// </summary>
        public bool bIsOpened = false;
        /// <summary>
        /// Index into voiceCommandList of the row to show and restore; it starts at 0, so the first
        /// sorted row is selected on load.
        /// </summary>
        private int nSelectedRowId;

        //Constructor
        public FrmVoiceCommandHelp()
        {
            instance = this;
            this.InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            bIsOpened = true;
            try
            {
                // The radio captions are set before the grid is filled, so the first row's
                // product is matched against the product names.
                rbCurrentApp.Content = BsVoiceCommandManager.m_sCurrentApplicationName;
                rbMicroStation.Content = BsVoiceCommandManager.m_sMicroStationPorductName;
                SetDataGridViewSource();
                // Compared case-insensitively, so names that differ only in case still hide the
                // current-application radio and check the MicroStation one.
                if (BsVoiceCommandManager.m_sCurrentApplicationName.ToLower() == BsVoiceCommandManager.m_sMicroStationPorductName.ToLower())
                {
                    rbCurrentApp.Visibility = Visibility.Collapsed;
                    rbMicroStation.IsChecked = true;
                }
                // Reads the radio state after it may have changed above, so currentProduct matches
                // the checked button.
                UpdateTargetProductName();
                Icon = BsUtilityFunctions.GetIconImageSource();
            }
            catch
            {
                // Any failure while loading shows one generic message; the window stays open.
                BsUtilityFunctions.ShowMessage("Error while displaying commands help");
            }
        }

        /*
        * Discription:update target product name based on selection in GUI
        */
        private void UpdateTargetProductName()
        {
            try
            {
                // If neither radio is checked, currentProduct keeps its previous value.
                if (rbMicroStation.IsChecked == true)
                {
                    currentProduct = rbMicroStation.Content.ToString();
                }
                if (rbCurrentApp.IsChecked == true)
                {
                    currentProduct = rbCurrentApp.Content.ToString();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        //Set source for DataGridView
        private void SetDataGridViewSource()
        {
            try
            {
                // Commands are read only when the manager's list is empty; if it is still empty
                // afterwards, the grid source is left as it was.
                if (BsVoiceCommandManager.m_VoiceCommandList.Count <= 0)
                {
                    BsVoiceCommandManager.ReadVoiceCommands();
                }
                if (BsVoiceCommandManager.m_VoiceCommandList.Count > 0)
                {
                    // Works on a copy. Edits made here reach
                    // BsVoiceCommandManager.m_VoiceCommandList only when UpdateVoiceCommands
                    // publishes them.
                    voiceCommandList = new List<BsVoiceCommand>(BsVoiceCommandManager.m_VoiceCommandList);
                    // Uses BsVoiceCommand's own ordering, so row indices such as nSelectedRowId
                    // refer to the sorted order.
                    voiceCommandList.Sort();
                    dgvHelp.ItemsSource = voiceCommandList;
                    if (dgvHelp.Items != null)
                    {
                        // Selects the row at nSelectedRowId and copies it into the text boxes; an
                        // index past the end is caught inside that method.
                        SetSelectedRowValuesToTextBox();
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
        //To speak the command when user double click on a command
        private void DgvHelp_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // A current cell whose item is not a BsVoiceCommand makes the cast throw, which
                // ends in the error message below.
                BsVoiceCommand voiceCommand = (BsVoiceCommand)dgvHelp.CurrentCell.Item;
                BsVoiceCommandManager.SpeakCommand(voiceCommand);
            }
            catch
            {
                BsUtilityFunctions.ShowMessage("Error while generating command response");
            }
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Window_Closed resets the flag again, so it is false whichever of the two events
            // runs.
            bIsOpened = false;
        }


        private void Window_Closed(object sender, EventArgs e)
        {
            try
            {
                bIsOpened = false;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);             
            }
        }
        //Close the help window
        public void CloseWindow()
        {
            // Public so code that holds the instance field can close the window.
            this.Close();
        }

        //Set color for some of the system commands
        private void DgvHelp_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            try
            {
                DataGridRow row = e.Row;
                BsVoiceCommand voiceCommand = row.Item as BsVoiceCommand;
                // Set each time a row is loaded, so rows reused by the grid's virtualization get
                // the colour of the command they now show.
                row.Background = BsVoiceCommandManager.GetColorForGivenCommand(voiceCommand);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        // Button to add verice command
        private void BtnAddCommand_Click(object sender, RoutedEventArgs e)
        {
            try
            {                
                // Only Category is trimmed before the check; the other three fields just have to
                // be non-empty. currentProduct is not checked here, while Update requires it.
                if (tbCategory.Text.Trim() == "" || tbCommand.Text == "" || tbResponse.Text == "" || tbKeyIn.Text == "")
                {
                    BsUtilityFunctions.ShowMessage("Please enter all fields for command to be added.");
                    return;
                }
                BsVoiceCommand obj = new BsVoiceCommand(currentProduct, tbCategory.Text, tbCommand.Text, tbResponse.Text, tbKeyIn.Text);
                // Relies on BsVoiceCommand's equality, so an entry that differs in any field
                // counts as a new command.
                if (!voiceCommandList.Contains(obj))
                {
                    // Adding is refused when the typed command is a system command; the flag of
                    // the grid selection stays for Update and Delete.
                    if (IsSystemCommand(tbCommand.Text))
                    {
                        MessageBox.Show("You can not add a voice command with same Command field. Please modify the Command field other and try again.", "Add Command", MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }
                    // The new command goes into the working copy first; UpdateVoiceCommands then
                    // sorts and publishes it.
                    voiceCommandList.Add(obj);
                    UpdateVoiceCommands();
                    BsUtilityFunctions.ShowMessage("Command added to command list.");
                }
                else
                {
                    BsUtilityFunctions.ShowMessage("Command to be added is already present in the list.");
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
        //Button to delete command
        private void BtnDeleteCommand_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // With two or more rows selected, the selected objects are removed directly. With
                // one row, the command is rebuilt from the text boxes, so edited fields must still
                // match the selected entry.
                if (selectedVoiceCommands.Count > 1)
                {
                    // Set by DgvHelp_SelectedCellsChanged when any selected row is a system
                    // command, so one such row blocks the whole batch.
                    if (bIsSystemCommandSelected)
                    {
                        MessageBox.Show("One of the System command is selected which can't be deleted. Please select other set of commands and try again.", "Delete Commands", MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }
                    MessageBoxResult rsltMessageBox = MessageBox.Show("Do you want to delete all selected commands.", "Delete Commands", MessageBoxButton.YesNo, MessageBoxImage.Question);
                    if (rsltMessageBox == MessageBoxResult.No)
                    {
                        return;
                    }
                    // The selected objects come from the grid, which is bound to voiceCommandList,
                    // so they are removed from that list itself.
                    foreach (var obj in selectedVoiceCommands)
                    {
                        voiceCommandList.Remove(obj);
                    }
                    UpdateVoiceCommands();
                    BsUtilityFunctions.ShowMessage("Selected commands are deleted from command list.");
                }
                else
                {
                    // Reached for a single row and also when nothing is selected.
                    if (selectedVoiceCommand == null)
                    {
                        BsUtilityFunctions.ShowMessage("Select a command to be deleted.");
                        return;
                    }

                    if (bIsSystemCommandSelected)
                    {
                        MessageBox.Show("You can not delete this System command.", "Delete Commands", MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }

                    MessageBoxResult rsltMessageBox = MessageBox.Show("Do you want to delete selected command.", "Delete Command", MessageBoxButton.YesNo, MessageBoxImage.Question);
                    if (rsltMessageBox == MessageBoxResult.No)
                    {
                        return;
                    }
                    // currentProduct follows the radio buttons. The object must match the selected
                    // command that the check above cleared, so switching product or editing a field
                    // before deleting leaves nothing to delete.
                    BsVoiceCommand obj = new BsVoiceCommand(currentProduct, tbCategory.Text, tbCommand.Text, tbResponse.Text, tbKeyIn.Text);

                    // Both conditions must hold: the rebuilt object must equal the selected
                    // command, and the list must still contain it.
                    if (EqualityComparer<BsVoiceCommand>.Default.Equals(obj, selectedVoiceCommand) && voiceCommandList.Contains(obj))
                    {
                        voiceCommandList.Remove(obj);
                        UpdateVoiceCommands();
                        BsUtilityFunctions.ShowMessage("Command deleted from command list.");
                    }
                    else
                    {
                        BsUtilityFunctions.ShowMessage("Command to be deleted is not present in command list. Please select a Command to Delete");
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
        ///Button to update command
        private void BtnUpdateCommand_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (selectedVoiceCommand == null)
                {
                    BsUtilityFunctions.ShowMessage("Select a command to be updated.");
                    return;
                }

                if (bIsSystemCommandSelected)
                {
                    MessageBox.Show("You can not update this System command.", "Update Commands", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                // A selected command that is no longer in voiceCommandList, for example after the
                // list was reloaded, cannot be updated.
                if (voiceCommandList.Contains(selectedVoiceCommand))
                {
                    // Case-insensitive, so changing only the case of the category passes:
                    // "Drawing" against "drawing" is accepted.
                    if (selectedVoiceCommand.Category.ToLower().Equals(tbCategory.Text.ToLower()))
                    {
                        if (currentProduct.Trim() == "" || tbCategory.Text.Trim() == "" || tbCommand.Text == "" || tbResponse.Text == "" || tbKeyIn.Text == "")
                        {
                            BsUtilityFunctions.ShowMessage("Please enter all fields for command to be updated.");
                            return;
                        }
                        BsVoiceCommand obj = new BsVoiceCommand(currentProduct, tbCategory.Text, tbCommand.Text, tbResponse.Text, tbKeyIn.Text);
                        // The old entry is removed and a new object added, not edited in place;
                        // UpdateVoiceCommands then re-sorts, so the row can move.
                        voiceCommandList.Remove(selectedVoiceCommand);
                        voiceCommandList.Add(obj);
                        UpdateVoiceCommands();
                        BsUtilityFunctions.ShowMessage("Updated command in commands list.");
                    }
                    else
                    {
                        BsUtilityFunctions.ShowMessage("Categrory field should not be modified.");
                    }
                }
                else
                {
                    BsUtilityFunctions.ShowMessage("Command to be updated is not present in command list.");
                }               
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        //Dislpay selected command in Commands GUI Text box 
        private void DgvHelp_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
           try
            {
                // Reset first, so a failure below leaves the flag false; when the selection is
                // cleared, SelectedItem is null and reading its Application throws, which is
                // caught here.
                bIsSystemCommandSelected = false;
                selectedVoiceCommand = (BsVoiceCommand)dgvHelp.SelectedItem;

                currentProduct = selectedVoiceCommand.Application;
                tbCategory.Text = selectedVoiceCommand.Category;
                tbResponse.Text = selectedVoiceCommand.Response;
                tbCommand.Text = selectedVoiceCommand.Command;
                tbKeyIn.Text = selectedVoiceCommand.KeyIn;

                // Saved so Reset and UpdateVoiceCommands can return to this row.
                nSelectedRowId = dgvHelp.SelectedIndex;
                SelectRadioButtonBasedOnProductName(currentProduct);
                dgvHelp.ScrollIntoView(dgvHelp.SelectedItem);
                // Runs last, so the flag reflects this single row until
                // DgvHelp_SelectedCellsChanged recomputes it for the whole selection.
                CheckIfSystemCommandSelected(selectedVoiceCommand.Command);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
        //Check if selected command is System command when user click on a command
        private static void CheckIfSystemCommandSelected(string command)
         {
            // Static because both static IsSystemCommand and the instance handlers share the
            // static flag.
            bIsSystemCommandSelected = false;
            if (IsSystemCommand(command))
            {
                bIsSystemCommandSelected = true;
            }
        }

        private static bool IsSystemCommand(string command)
        {
            // Exact, case-insensitive match against five fixed phrases: "HELLO" matches, but
            // "Hello " with a trailing space does not, since nothing is trimmed.
            return command.ToLower() == "Take a break".ToLower() || command.ToLower() == "Stop Voice Command".ToLower() ||
                command.ToLower() == "Hello".ToLower() || command.ToLower() == "Show Commands".ToLower() 
                || command.ToLower() == "Hide Commands".ToLower();
        }

        //Update voice commands after add, update or delete
        private void UpdateVoiceCommands()
        {
            try
            {
                // Sorted before publishing, so the manager's list and the grid use the same order.
                voiceCommandList.Sort();
                // The manager receives its own copy; later edits to voiceCommandList reach it only
                // through another call here.
                BsVoiceCommandManager.m_VoiceCommandList = new List<BsVoiceCommand>(voiceCommandList);
                // Clearing the selection and fields means a failure later in this method leaves no
                // stale command to update or delete.
                selectedVoiceCommand = null;
                ClearTextBoxText();
                // The engine is restarted only after m_VoiceCommandList holds the new list.
                BsVoiceCommandManager.StopVoiceRecognitionEngine(false);
                BsVoiceCommandManager.StartVoiceRecognitionEngine(false);
                // Rebuilds voiceCommandList as a fresh sorted copy of the list just published and
                // reselects the row at nSelectedRowId.
                SetDataGridViewSource();
                // Any selection change made here runs DgvHelp_SelectionChanged, which reloads
                // selectedVoiceCommand, nSelectedRowId and the text boxes from that row.
                dgvHelp.SelectedIndex = nSelectedRowId;
                dgvHelp.SelectedItem = selectedVoiceCommand;
                dgvHelp.ScrollIntoView(dgvHelp.SelectedItem);               
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        //Reset selected command of DataGridView in command text box
        private void BtnRestCommand_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Discards edits in the text boxes by reloading them from the row at
                // nSelectedRowId.
                SetSelectedRowValuesToTextBox();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        private void ClearTextBoxText()
        {
            // currentProduct stays empty until a row or radio sets it again; Update refuses to run
            // with an empty product.
            currentProduct = "";
            tbCategory.Text = "";
            tbResponse.Text = "";
            tbCommand.Text = "";
            tbKeyIn.Text = "";
        }

        //Set the selected command in DataGridView to Command text box
        private void SetSelectedRowValuesToTextBox()
        {
            try
            {
                // An index beyond the list, for example after the last row was deleted, throws
                // here and is caught, leaving the fields unchanged.
                BsVoiceCommand obj = voiceCommandList[nSelectedRowId];
                // Setting the grid selection also runs DgvHelp_SelectionChanged when the selection
                // changes.
                dgvHelp.SelectedItem = obj;
                SelectRadioButtonBasedOnProductName(obj.Application);
                tbCategory.Text = obj.Category;
                tbResponse.Text = obj.Response;
                tbCommand.Text = obj.Command;
                tbKeyIn.Text = obj.KeyIn;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
        //Select radio button based on product name in voice command
        private void SelectRadioButtonBasedOnProductName(string product)
        {
            try
            {
                // An empty or whitespace-only product selects the MicroStation radio.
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
                Console.WriteLine(ex.Message);
            }
        }
        //Get selected set of voice commands
        private void DgvHelp_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            try
            {
                // Recomputed from scratch on every change, so deselecting the only system row
                // clears the block.
                bIsSystemCommandSelected = false;
                selectedVoiceCommands = new List<BsVoiceCommand>();
                var selectedItems = dgvHelp.SelectedItems;
                foreach (var selected in selectedItems)
                {
                    // An item that is not a BsVoiceCommand becomes null, and reading its Command
                    // throws, leaving the list only partly built.
                    BsVoiceCommand command = selected as BsVoiceCommand;
                    selectedVoiceCommands.Add(command);
                    // Once a system command is found, the rest are still collected but not checked
                    // again.
                    if (bIsSystemCommandSelected == false)
                    {
                        CheckIfSystemCommandSelected(command.Command);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        private void RbMS_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Keeps currentProduct in step with the radio the user checks.
                UpdateTargetProductName();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        private void RbCurrentApp_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                UpdateTargetProductName();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        private void RbMicroStation_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                // The tooltip is rebuilt on each mouse move from the manager's current
                // command-file path.
                rbMicroStation.ToolTip = BsVoiceCommandManager.m_sMicrostationCommandFile + "\nDouble click to open folder containing .vc files.";
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        private void RbCurrentApp_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                rbCurrentApp.ToolTip = BsVoiceCommandManager.m_sCurrentAppCommandFile+"\nDouble click to open folder containing .vc files.";
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        private void RbMicroStation_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Both radio buttons open the same folder returned by
            // ToolUtilities.GetAppDataFolderPath.
            Process.Start(ToolUtilities.GetAppDataFolderPath());
        }

        private void RbCurrentApp_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Process.Start(ToolUtilities.GetAppDataFolderPath());
        }
    }
}
