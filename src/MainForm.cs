/*
 * A Windows Forms window collects file paths and options for several PDF tasks, one tab per task,
 * and passes each task to static PdfOperations calls. The constructor builds the whole control
 * tree once. Each tab wires its Browse buttons to dialog helpers that write the chosen path into a
 * read-only text box, and wires its action button to a Run method. Run methods read the controls
 * at click time, map combo box text to enum values, and hand the work to RunAction, which reports
 * success or the exception message in a dialog and the status label. The merge tab keeps its own
 * ordered path list, which is mirrored into a list box after every change.
 */
namespace PdfUtilities.App;

public sealed class MainForm : Form
{
    /// <summary>
    /// This list holds the merge order, and mergeListBox is only a copy of it rebuilt by
    /// RefreshMergeList, so an index in one is the same index in the other. Any code that changes
    /// this list must call RefreshMergeList afterwards, or selection-based actions will act on the
    /// wrong entry.
    /// </summary>
    private readonly List<string> mergeFiles = [];
    private readonly ListBox mergeListBox = new() { Dock = DockStyle.Fill };
    /// <summary>
    /// Path boxes are read-only, so their text comes from the Browse dialogs; the editable boxes
    /// created with CreateEditableTextBox hold page specs or watermark text that the user types.
    /// </summary>
    private readonly TextBox splitInputTextBox = CreateReadOnlyTextBox();
    private readonly TextBox splitOutputTextBox = CreateReadOnlyTextBox();
    private readonly TextBox extractInputTextBox = CreateReadOnlyTextBox();
    private readonly TextBox extractOutputTextBox = CreateReadOnlyTextBox();
    private readonly TextBox extractPagesTextBox = CreateEditableTextBox();
    private readonly TextBox rotateInputTextBox = CreateReadOnlyTextBox();
    private readonly TextBox rotateOutputTextBox = CreateReadOnlyTextBox();
    /// <summary>
    /// RunRotate passes the selected item's text straight to int.Parse, so every item here must
    /// stay a plain integer string.
    /// </summary>
    private readonly ComboBox rotateComboBox = CreateComboBox("90", "180", "270");
    private readonly TextBox wordInputTextBox = CreateReadOnlyTextBox();
    private readonly TextBox wordOutputTextBox = CreateReadOnlyTextBox();
    private readonly TextBox compressInputTextBox = CreateReadOnlyTextBox();
    private readonly TextBox compressOutputTextBox = CreateReadOnlyTextBox();
    /// <summary>
    /// RunCompress matches these exact strings; if an item's text changes without a matching change
    /// there, that choice silently falls back to Medium.
    /// </summary>
    private readonly ComboBox compressProfileComboBox = CreateComboBox("Light", "Medium", "Strong");
    private readonly TextBox editInputTextBox = CreateReadOnlyTextBox();
    private readonly TextBox editOutputTextBox = CreateReadOnlyTextBox();
    private readonly TextBox editRemovePagesTextBox = CreateEditableTextBox();
    private readonly TextBox editPageOrderTextBox = CreateEditableTextBox();
    private readonly TextBox editWatermarkTextBox = CreateEditableTextBox();
    private readonly CheckBox editPageNumbersCheckBox = new()
    {
        Text = "Add page numbers to the footer",
        AutoSize = true
    };
    private readonly TextBox ocrInputTextBox = CreateReadOnlyTextBox();
    private readonly TextBox ocrOutputTextBox = CreateReadOnlyTextBox();
    /// <summary>
    /// Both RunOcr and PickOcrOutputFile test only for the text "DOCX"; any other selection is
    /// treated as a searchable PDF.
    /// </summary>
    private readonly ComboBox ocrOutputComboBox = CreateComboBox("Searchable PDF", "DOCX");
    private readonly ToolStripStatusLabel statusLabel = new() { Text = "Ready." };
    private readonly ToolStripStatusLabel footerCreditLabel = new() { Text = "AI Generated Project. Created by Alex Sample and Jordan Example" };

    public MainForm()
    {
        Text = "SelviNor";
        StartPosition = FormStartPosition.CenterScreen;
        MinimumSize = new Size(940, 700);
        Size = new Size(1060, 780);

        // Field initializers have already created every input control before this line runs, so
        // the Build methods only place existing controls into layouts.
        Controls.Add(BuildRootLayout());
    }

    /// <summary>
    /// The root table has three rows: the header and status strip size to their content, and the
    /// tab control takes all remaining height through the single 100 percent row.
    /// </summary>
    private Control BuildRootLayout()
    {
        var layout = new TableLayoutPanel
        {
            Dock = DockStyle.Fill,
            ColumnCount = 1,
            RowCount = 3,
            Padding = new Padding(14)
        };
        layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
        layout.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
        layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));

        var header = new TableLayoutPanel
        {
            Dock = DockStyle.Fill,
            ColumnCount = 1,
            AutoSize = true
        };
        header.Controls.Add(new Label
        {
            Text = "SelviNor",
            Font = new Font("Segoe UI", 20, FontStyle.Bold),
            AutoSize = true
        });
        header.Controls.Add(new Label
        {
            Text = "Merge, convert, compress, edit, and OCR PDFs in one Visual Studio app.",
            AutoSize = true,
            Margin = new Padding(0, 4, 0, 12)
        });

        var tabs = new TabControl
        {
            Dock = DockStyle.Fill
        };
        tabs.TabPages.Add(BuildMergeTab());
        tabs.TabPages.Add(BuildSplitTab());
        tabs.TabPages.Add(BuildExtractTab());
        tabs.TabPages.Add(BuildRotateTab());
        tabs.TabPages.Add(BuildWordTab());
        tabs.TabPages.Add(BuildCompressTab());
        tabs.TabPages.Add(BuildEditTab());
        tabs.TabPages.Add(BuildOcrTab());

        var statusStrip = new StatusStrip();
        statusStrip.Items.Add(statusLabel);
        // A spring label absorbs the free width of the strip, which pushes the next label to the
        // right end while the status text stays on the left.
        statusStrip.Items.Add(new ToolStripStatusLabel { Spring = true });
        statusStrip.Items.Add(footerCreditLabel);

        layout.Controls.Add(header, 0, 0);
        layout.Controls.Add(tabs, 0, 1);
        layout.Controls.Add(statusStrip, 0, 2);
        return layout;
    }

    /// <summary>
    /// The merge tab uses two columns: the list fills the stretching column, and the button stack
    /// sits in an auto-sized column to its right.
    /// </summary>
    private TabPage BuildMergeTab()
    {
        var tab = new TabPage("Merge");
        var layout = new TableLayoutPanel
        {
            Dock = DockStyle.Fill,
            ColumnCount = 2,
            RowCount = 2,
            Padding = new Padding(12)
        };
        layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
        layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
        layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
        layout.RowStyles.Add(new RowStyle(SizeType.Percent, 100));

        layout.Controls.Add(new Label
        {
            Text = "Selected PDFs. Order matters when merging.",
            AutoSize = true,
            Margin = new Padding(0, 0, 0, 10)
        }, 0, 0);

        var actions = new FlowLayoutPanel
        {
            Dock = DockStyle.Top,
            FlowDirection = FlowDirection.TopDown,
            AutoSize = true,
            WrapContents = false,
            Margin = new Padding(12, 0, 0, 0)
        };
        actions.Controls.Add(CreateButton("Add PDFs", (_, _) => AddMergeFiles()));
        actions.Controls.Add(CreateButton("Remove Selected", (_, _) => RemoveSelectedMergeFile()));
        // The offsets -1 and +1 are the index step that MoveMergeFile adds to the current
        // selection.
        actions.Controls.Add(CreateButton("Move Up", (_, _) => MoveMergeFile(-1)));
        actions.Controls.Add(CreateButton("Move Down", (_, _) => MoveMergeFile(1)));
        actions.Controls.Add(CreateButton("Clear", (_, _) => ClearMergeFiles()));
        // Unlike the other tabs, merge has no output path box; RunMerge asks for the destination
        // only when this button is pressed.
        actions.Controls.Add(CreateButton("Save Merged PDF", (_, _) => RunMerge()));

        layout.Controls.Add(new Panel
        {
            Dock = DockStyle.Fill,
            Controls = { mergeListBox }
        }, 0, 1);
        layout.Controls.Add(actions, 1, 1);

        tab.Controls.Add(layout);
        return tab;
    }

    private TabPage BuildSplitTab()
    {
        var tab = new TabPage("Split");
        // Every form tab below follows the same pattern: a two-column layout, then rows placed by
        // index 0, 1, 2 and so on, with EnsureRow adding a row style for each index used.
        var layout = BuildActionLayout();
        AddFileRow(layout, 0, "Source PDF", splitInputTextBox, (_, _) => PickOpenPdf(splitInputTextBox));
        AddFolderRow(layout, 1, "Output Folder", splitOutputTextBox, (_, _) => PickFolder(splitOutputTextBox));
        AddHintRow(layout, 2, "Each page will be saved as its own PDF in the folder you choose.");
        AddActionButton(layout, 3, "Split PDF", (_, _) => RunSplit());
        tab.Controls.Add(layout);
        return tab;
    }

    private TabPage BuildExtractTab()
    {
        var tab = new TabPage("Extract Pages");
        var layout = BuildActionLayout();
        AddFileRow(layout, 0, "Source PDF", extractInputTextBox, (_, _) => PickOpenPdf(extractInputTextBox));
        AddSaveRow(layout, 1, "Output PDF", extractOutputTextBox, (_, _) => PickSavePdf(extractOutputTextBox));
        AddTextRow(layout, 2, "Pages or ranges", extractPagesTextBox);
        AddHintRow(layout, 3, "Examples: 1, 3, 5-8");
        AddActionButton(layout, 4, "Extract Pages", (_, _) => RunExtract());
        tab.Controls.Add(layout);
        return tab;
    }

    private TabPage BuildRotateTab()
    {
        var tab = new TabPage("Rotate");
        var layout = BuildActionLayout();
        AddFileRow(layout, 0, "Source PDF", rotateInputTextBox, (_, _) => PickOpenPdf(rotateInputTextBox));
        AddSaveRow(layout, 1, "Output PDF", rotateOutputTextBox, (_, _) => PickSavePdf(rotateOutputTextBox));
        AddControlRow(layout, 2, "Rotation", rotateComboBox);
        AddHintRow(layout, 3, "Choose 90, 180, or 270 degrees.");
        AddActionButton(layout, 4, "Rotate PDF", (_, _) => RunRotate());
        tab.Controls.Add(layout);
        return tab;
    }

    private TabPage BuildWordTab()
    {
        var tab = new TabPage("PDF -> Word");
        var layout = BuildActionLayout();
        AddFileRow(layout, 0, "Source PDF", wordInputTextBox, (_, _) => PickOpenPdf(wordInputTextBox));
        // This calls AddBrowseRow with a DOCX filter instead of PickSavePdf, because the output
        // here is a Word file.
        AddBrowseRow(layout, 1, "Output DOCX", wordOutputTextBox, (_, _) =>
            PickSaveFile(wordOutputTextBox, "Word document (*.docx)|*.docx", "docx", "Save Word document"));
        AddHintRow(layout, 2, "Best for text-based PDFs. Scanned PDFs are better handled through the OCR tab.");
        AddActionButton(layout, 3, "Convert To Word", (_, _) => RunWordConversion());
        tab.Controls.Add(layout);
        return tab;
    }

    private TabPage BuildCompressTab()
    {
        var tab = new TabPage("Compress");
        var layout = BuildActionLayout();
        AddFileRow(layout, 0, "Source PDF", compressInputTextBox, (_, _) => PickOpenPdf(compressInputTextBox));
        AddSaveRow(layout, 1, "Output PDF", compressOutputTextBox, (_, _) => PickSavePdf(compressOutputTextBox));
        AddControlRow(layout, 2, "Profile", compressProfileComboBox);
        AddHintRow(layout, 3, "Light keeps more quality. Strong reduces size more aggressively.");
        AddActionButton(layout, 4, "Compress PDF", (_, _) => RunCompress());
        tab.Controls.Add(layout);
        return tab;
    }

    private TabPage BuildEditTab()
    {
        var tab = new TabPage("Edit PDF");
        var layout = BuildActionLayout();
        AddFileRow(layout, 0, "Source PDF", editInputTextBox, (_, _) => PickOpenPdf(editInputTextBox));
        AddSaveRow(layout, 1, "Output PDF", editOutputTextBox, (_, _) => PickSavePdf(editOutputTextBox));
        AddTextRow(layout, 2, "Remove pages", editRemovePagesTextBox);
        AddHintRow(layout, 3, "Optional. Examples: 2, 4, 7-9");
        AddTextRow(layout, 4, "New page order", editPageOrderTextBox);
        AddHintRow(layout, 5, "Optional. Example: 3,1,2 or 1-5. If filled, this becomes the final page order.");
        AddTextRow(layout, 6, "Watermark text", editWatermarkTextBox);
        AddControlRow(layout, 7, "Extra", editPageNumbersCheckBox);
        AddHintRow(layout, 8, "Open-source mode supports remove pages, reorder pages, watermark, and page numbers.");
        AddActionButton(layout, 9, "Save Edited PDF", (_, _) => RunEditPdf());
        tab.Controls.Add(layout);
        return tab;
    }

    private TabPage BuildOcrTab()
    {
        var tab = new TabPage("OCR PDF");
        var layout = BuildActionLayout();
        AddFileRow(layout, 0, "Scanned PDF", ocrInputTextBox, (_, _) => PickOpenPdf(ocrInputTextBox));
        AddControlRow(layout, 1, "Output type", ocrOutputComboBox);
        AddBrowseRow(layout, 2, "Output file", ocrOutputTextBox, (_, _) => PickOcrOutputFile());
        AddHintRow(layout, 3, "Searchable PDF keeps the original pages with a text layer. DOCX extracts the recognized text into Word.");
        AddActionButton(layout, 4, "Run OCR", (_, _) => RunOcr());
        tab.Controls.Add(layout);
        return tab;
    }

    /// <summary>
    /// The label column is fixed at 180 pixels and the input column takes the rest. RowCount is not
    /// set here; row styles are added later by EnsureRow. AutoScroll lets tall tabs such as Edit,
    /// which uses ten rows, scroll when the window is small.
    /// </summary>
    private static TableLayoutPanel BuildActionLayout() => new()
    {
        Dock = DockStyle.Fill,
        ColumnCount = 2,
        Padding = new Padding(12),
        AutoScroll = true,
        ColumnStyles =
        {
            new ColumnStyle(SizeType.Absolute, 180),
            new ColumnStyle(SizeType.Percent, 100)
        }
    };

    /// <summary>
    /// Same label cell as AddControlRow, but the control keeps its own margin; AddControlRow
    /// overrides it with 4 pixels above and below.
    /// </summary>
    private static void AddTextRow(TableLayoutPanel layout, int rowIndex, string labelText, Control control)
    {
        EnsureRow(layout, rowIndex);
        layout.Controls.Add(new Label
        {
            Text = labelText,
            AutoSize = true,
            Anchor = AnchorStyles.Left,
            Margin = new Padding(0, 8, 10, 8)
        }, 0, rowIndex);
        layout.Controls.Add(control, 1, rowIndex);
    }

    private static void AddControlRow(TableLayoutPanel layout, int rowIndex, string labelText, Control control)
    {
        EnsureRow(layout, rowIndex);
        layout.Controls.Add(new Label
        {
            Text = labelText,
            AutoSize = true,
            Anchor = AnchorStyles.Left,
            Margin = new Padding(0, 8, 10, 8)
        }, 0, rowIndex);
        control.Margin = new Padding(0, 4, 0, 4);
        layout.Controls.Add(control, 1, rowIndex);
    }

    /// <summary>
    /// The three Add...Row wrappers are identical and all delegate to AddBrowseRow; whether a row
    /// opens, saves or picks a folder depends only on the handler passed in.
    /// </summary>
    private static void AddFileRow(TableLayoutPanel layout, int rowIndex, string labelText, TextBox textBox, EventHandler browseHandler) =>
        AddBrowseRow(layout, rowIndex, labelText, textBox, browseHandler);

    private static void AddSaveRow(TableLayoutPanel layout, int rowIndex, string labelText, TextBox textBox, EventHandler browseHandler) =>
        AddBrowseRow(layout, rowIndex, labelText, textBox, browseHandler);

    private static void AddFolderRow(TableLayoutPanel layout, int rowIndex, string labelText, TextBox textBox, EventHandler browseHandler) =>
        AddBrowseRow(layout, rowIndex, labelText, textBox, browseHandler);

    private static void AddBrowseRow(TableLayoutPanel layout, int rowIndex, string labelText, TextBox textBox, EventHandler browseHandler)
    {
        EnsureRow(layout, rowIndex);
        layout.Controls.Add(new Label
        {
            Text = labelText,
            AutoSize = true,
            Anchor = AnchorStyles.Left,
            Margin = new Padding(0, 8, 10, 8)
        }, 0, rowIndex);

        // The nested two-column table lets the text box stretch across the percent column while
        // the Browse button stays at its natural width in the auto column.
        var innerLayout = new TableLayoutPanel
        {
            Dock = DockStyle.Fill,
            ColumnCount = 2,
            Margin = new Padding(0, 4, 0, 4)
        };
        innerLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
        innerLayout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
        innerLayout.Controls.Add(textBox, 0, 0);
        innerLayout.Controls.Add(CreateButton("Browse", browseHandler), 1, 0);

        layout.Controls.Add(innerLayout, 1, rowIndex);
    }

    /// <summary>
    /// Hints go only in the input column, so they line up under the control they describe; the
    /// 16-pixel bottom margin separates one group of rows from the next.
    /// </summary>
    private static void AddHintRow(TableLayoutPanel layout, int rowIndex, string text)
    {
        EnsureRow(layout, rowIndex);
        layout.Controls.Add(new Label
        {
            Text = text,
            AutoSize = true,
            ForeColor = SystemColors.GrayText,
            Margin = new Padding(0, 4, 0, 16)
        }, 1, rowIndex);
    }

    private static void AddActionButton(TableLayoutPanel layout, int rowIndex, string text, EventHandler onClick)
    {
        EnsureRow(layout, rowIndex);
        var button = CreateButton(text, onClick);
        button.Anchor = AnchorStyles.Right;
        layout.Controls.Add(button, 1, rowIndex);
    }

    /// <summary>
    /// This adds AutoSize row styles until the index exists. For example, with one style present a
    /// call with rowIndex 3 adds three more, giving four; a later call with a lower index adds
    /// nothing.
    /// </summary>
    private static void EnsureRow(TableLayoutPanel layout, int rowIndex)
    {
        while (layout.RowStyles.Count <= rowIndex)
        {
            layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
        }
    }

    private static Button CreateButton(string text, EventHandler onClick)
    {
        var button = new Button
        {
            Text = text,
            AutoSize = true,
            Padding = new Padding(8, 4, 8, 4),
            Margin = new Padding(0, 0, 0, 8)
        };
        button.Click += onClick;
        return button;
    }

    private static TextBox CreateReadOnlyTextBox() => new() { Dock = DockStyle.Fill, ReadOnly = true };

    private static TextBox CreateEditableTextBox() => new() { Dock = DockStyle.Fill };

    /// <summary>
    /// DropDownList stops free typing, so SelectedItem is always one of the given values. Setting
    /// SelectedIndex to 0 makes the first value the default and requires at least one value to be
    /// passed.
    /// </summary>
    private static ComboBox CreateComboBox(params string[] values)
    {
        var comboBox = new ComboBox
        {
            Dock = DockStyle.Left,
            DropDownStyle = ComboBoxStyle.DropDownList,
            Width = 160
        };
        comboBox.Items.AddRange(values);
        comboBox.SelectedIndex = 0;
        return comboBox;
    }

    /// <summary>
    /// Cancelling the dialog leaves the list unchanged. Chosen files are appended after existing
    /// entries, with no check for duplicates, so the same file can appear more than once in the
    /// merge.
    /// </summary>
    private void AddMergeFiles()
    {
        using var dialog = new OpenFileDialog
        {
            Filter = "PDF files (*.pdf)|*.pdf",
            Multiselect = true,
            Title = "Select PDF files"
        };

        if (dialog.ShowDialog(this) != DialogResult.OK)
        {
            return;
        }

        mergeFiles.AddRange(dialog.FileNames);
        RefreshMergeList();
        SetStatus($"Added {dialog.FileNames.Length} file(s) for merging.");
    }

    private void RemoveSelectedMergeFile()
    {
        // SelectedIndex is -1 when nothing is selected, and that case is ignored.
        if (mergeListBox.SelectedIndex < 0)
        {
            return;
        }

        // The list box index can be used on mergeFiles directly because RefreshMergeList keeps
        // both in the same order.
        mergeFiles.RemoveAt(mergeListBox.SelectedIndex);
        RefreshMergeList();
        SetStatus("Removed selected file.");
    }

    /// <summary>
    /// This swaps the selected entry with its neighbour. For example, with index 2 selected and
    /// direction -1 the target is 1 and the two entries swap. Moving the first entry up gives -1,
    /// and moving the last entry down gives Count; both are rejected and the list is left as it
    /// was.
    /// </summary>
    private void MoveMergeFile(int direction)
    {
        var currentIndex = mergeListBox.SelectedIndex;
        if (currentIndex < 0)
        {
            return;
        }

        var targetIndex = currentIndex + direction;
        if (targetIndex < 0 || targetIndex >= mergeFiles.Count)
        {
            return;
        }

        (mergeFiles[currentIndex], mergeFiles[targetIndex]) = (mergeFiles[targetIndex], mergeFiles[currentIndex]);
        RefreshMergeList();
        // RefreshMergeList clears the list box and its selection, so the moved item is selected
        // again; without this, pressing Move Up twice would do nothing the second time.
        mergeListBox.SelectedIndex = targetIndex;
        SetStatus("Updated merge order.");
    }

    private void ClearMergeFiles()
    {
        mergeFiles.Clear();
        RefreshMergeList();
        SetStatus("Merge list cleared.");
    }

    /// <summary>
    /// This rebuilds the whole list box from mergeFiles instead of editing single items, so the two
    /// can never drift apart.
    /// </summary>
    private void RefreshMergeList()
    {
        mergeListBox.Items.Clear();
        foreach (var file in mergeFiles)
        {
            mergeListBox.Items.Add(file);
        }
    }

    /// <summary>
    /// If the save dialog is cancelled, nothing is merged. The dialog is disposed only when the
    /// method ends, and RunAction runs synchronously, so reading dialog.FileName inside the lambda
    /// is valid.
    /// </summary>
    private void RunMerge()
    {
        using var dialog = CreateSaveDialog("PDF files (*.pdf)|*.pdf", "pdf", "Save merged PDF");
        if (dialog.ShowDialog(this) != DialogResult.OK)
        {
            return;
        }

        RunAction(
            () => PdfOperations.MergePdfs(mergeFiles, dialog.FileName),
            $"Merged PDF saved to {dialog.FileName}");
    }

    private void RunSplit()
    {
        // No success message is passed to RunAction; the lambda reports the file count itself
        // because that message depends on the value SplitPdf returns.
        RunAction(() =>
        {
            var createdFiles = PdfOperations.SplitPdf(splitInputTextBox.Text, splitOutputTextBox.Text);
            SetStatus($"Split complete. Created {createdFiles} PDF file(s).");
            MessageBox.Show(this, $"Created {createdFiles} PDF file(s).", "PDF Utilities");
        });
    }

    private void RunExtract()
    {
        // The success text is built from the output box before the action runs, and it is shown
        // only if ExtractPages does not throw.
        RunAction(
            () => PdfOperations.ExtractPages(extractInputTextBox.Text, extractOutputTextBox.Text, extractPagesTextBox.Text),
            $"Extracted pages saved to {extractOutputTextBox.Text}");
    }

    private void RunRotate()
    {
        // The combo box is a drop-down list, so its text is always 90, 180 or 270. The "90"
        // fallback applies only when SelectedItem is null.
        var rotation = int.Parse(rotateComboBox.SelectedItem?.ToString() ?? "90");
        RunAction(
            () => PdfOperations.RotatePdf(rotateInputTextBox.Text, rotateOutputTextBox.Text, rotation),
            $"Rotated PDF saved to {rotateOutputTextBox.Text}");
    }

    private void RunWordConversion()
    {
        RunAction(
            () => PdfOperations.ConvertPdfToWord(wordInputTextBox.Text, wordOutputTextBox.Text),
            $"Word document saved to {wordOutputTextBox.Text}");
    }

    private void RunCompress()
    {
        // This maps the profile text to the enum. Anything unmatched, including a null selection,
        // becomes Medium.
        var profile = compressProfileComboBox.SelectedItem?.ToString() switch
        {
            "Light" => CompressionProfile.Light,
            "Medium" => CompressionProfile.Medium,
            "Strong" => CompressionProfile.Strong,
            _ => CompressionProfile.Medium
        };

        RunAction(
            () => PdfOperations.CompressPdf(compressInputTextBox.Text, compressOutputTextBox.Text, profile),
            $"Compressed PDF saved to {compressOutputTextBox.Text}");
    }

    private void RunEditPdf()
    {
        // Both page specs are parsed inside the RunAction lambda, so a malformed spec is caught
        // and shown as an error dialog instead of escaping the click handler.
        RunAction(() =>
        {
            var removePages = PdfOperations.ParseUniquePageSpec(editRemovePagesTextBox.Text);
            var pageOrder = PdfOperations.ParseOrderedPageSpec(editPageOrderTextBox.Text);
            var editOptions = new PdfEditOptions(
                removePages,
                pageOrder,
                NormalizeOptionalText(editWatermarkTextBox.Text),
                editPageNumbersCheckBox.Checked);

            PdfOperations.EditPdf(editInputTextBox.Text, editOutputTextBox.Text, editOptions);
        }, $"Edited PDF saved to {editOutputTextBox.Text}");
    }

    private void RunOcr()
    {
        // The output type is read at click time, so it can differ from the type that was selected
        // when the output path was picked.
        var outputFormat = ocrOutputComboBox.SelectedItem?.ToString() == "DOCX"
            ? OcrOutputFormat.Docx
            : OcrOutputFormat.SearchablePdf;

        RunAction(
            () => PdfOperations.OcrPdf(ocrInputTextBox.Text, ocrOutputTextBox.Text, outputFormat),
            $"OCR output saved to {ocrOutputTextBox.Text}");
    }

    /// <summary>
    /// Every exception from the action is caught and only its Message is shown, with the status set
    /// to failure. A null or whitespace success message skips the success dialog, which lets
    /// actions such as split report their own result.
    /// </summary>
    private void RunAction(Action action, string? successMessage = null)
    {
        try
        {
            action();
            if (!string.IsNullOrWhiteSpace(successMessage))
            {
                SetStatus(successMessage);
                MessageBox.Show(this, successMessage, "PDF Utilities");
            }
        }
        catch (Exception ex)
        {
            SetStatus("Action failed.");
            MessageBox.Show(this, ex.Message, "PDF Utilities", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>
    /// Cancelling the dialog leaves the target box's current path unchanged.
    /// </summary>
    private void PickOpenPdf(TextBox target)
    {
        using var dialog = new OpenFileDialog
        {
            Filter = "PDF files (*.pdf)|*.pdf",
            Title = "Select PDF file"
        };

        if (dialog.ShowDialog(this) == DialogResult.OK)
        {
            target.Text = dialog.FileName;
        }
    }

    private void PickSavePdf(TextBox target) => PickSaveFile(target, "PDF files (*.pdf)|*.pdf", "pdf", "Save PDF");

    private void PickSaveFile(TextBox target, string filter, string defaultExtension, string title)
    {
        using var dialog = CreateSaveDialog(filter, defaultExtension, title);
        if (dialog.ShowDialog(this) == DialogResult.OK)
        {
            target.Text = dialog.FileName;
        }
    }

    /// <summary>
    /// The filter, extension and title follow the output type selected when Browse is pressed.
    /// Changing the type later does not update a path that was already picked.
    /// </summary>
    private void PickOcrOutputFile()
    {
        var isDocx = ocrOutputComboBox.SelectedItem?.ToString() == "DOCX";
        PickSaveFile(
            ocrOutputTextBox,
            isDocx ? "Word document (*.docx)|*.docx" : "PDF files (*.pdf)|*.pdf",
            isDocx ? "docx" : "pdf",
            isDocx ? "Save OCR DOCX" : "Save searchable PDF");
    }

    private void PickFolder(TextBox target)
    {
        using var dialog = new FolderBrowserDialog
        {
            Description = "Choose output folder"
        };

        if (dialog.ShowDialog(this) == DialogResult.OK)
        {
            target.Text = dialog.SelectedPath;
        }
    }

    /// <summary>
    /// With AddExtension and DefaultExt set, a file name typed without an extension gets the
    /// default extension added, for example "report" becomes "report.pdf".
    /// </summary>
    private static SaveFileDialog CreateSaveDialog(string filter, string defaultExtension, string title) => new()
    {
        Filter = filter,
        DefaultExt = defaultExtension,
        AddExtension = true,
        Title = title
    };

    /// <summary>
    /// Whitespace-only input becomes null, so typing only spaces means no watermark. Any other text
    /// is returned as it is, without trimming.
    /// </summary>
    private static string? NormalizeOptionalText(string? text) => string.IsNullOrWhiteSpace(text) ? null : text;

    /// <summary>
    /// All status updates go through this method, including those from RunAction and the merge list
    /// actions.
    /// </summary>
    private void SetStatus(string text) => statusLabel.Text = text;
}
