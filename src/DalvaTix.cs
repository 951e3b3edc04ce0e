/*
 * A WinForms user control for viewing and editing a set of hardware-style registers.
 * LoadDescriptionData deserializes the register descriptions from XML, keys each Register by its
 * converted index in regMap and lists the registers in a tree; selecting a node shows it in the
 * embedded RegisterControl and in a numeric editor. Writes go through WriteRegisterCallback, whose
 * delegate is stored on register1 and may replace the value by ref; when it does, the bits are
 * re-derived and the view redrawn. lastRegIndex names the register on show, and most handlers act
 * on it. LoadDescriptionData must run first, because regs and regMap are otherwise empty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using System.Xml.Serialization;


namespace AlraVio
{
    public class DalvaTix : UserControl
    {
        #region Members
        bool toggleBitClick = true;
        /// <summary>
        /// Set while DisplayRegister loads the spinner, so that udNewValue_ValueChanged does not
        /// treat that load as a user edit and write it back.
        /// </summary>
        bool NoudNewValueEvents = false;
        string myWriteAllRegistersText = "Write All Registers";
        List<string> ItemsFound = new List<string>();
        /// <summary>
        /// Converted index of the register last passed to DisplayRegister; handlers use it to find
        /// the current register in regMap.
        /// </summary>
        int lastRegIndex = 0;
        /// <summary>
        /// Descriptions as deserialized; their list order matches the tree node order, which the
        /// search and history handlers rely on.
        /// </summary>
        private RegisterDescriptors regs;

        /// <summary>
        /// Keyed by the converted register index, cast to uint, so lookups by address never parse
        /// RegIndex strings.
        /// </summary>
        private Dictionary<uint, Register> regMap = new Dictionary<uint, Register>();
        
        TreeNode lastSelected = null;
        /// <summary>
        /// Holds the register's value from just before a read request.
        /// </summary>
        uint CurrentValue;
        #endregion

        #region Controls
        private RegisterControl register1;
        private TreeView treeView1;
        private SplitContainer splitContainer1;
        private ComboBox comboBox2;
        private NumericUpDown udNewValue;
        private RadioButton rbDec;
        private RadioButton rbHex;
        private Label label1;
        private ComboBox cboSearch;
        private WelrevexButton btnReadRegister;
        private WelrevexButton btnResendAll;
        private WelrevexButton btnSendRegister;
        private WelrevexButton btnRefresh;
        private ComboBox cboHistory;
        private IContainer components = null;
        #endregion

        #region Interface Functions

        /// <summary>
        /// Blind Write Bits. Set the bits specified from the register specified by index.
        /// </summary>
        /// <param name="RegisterIndex"></param>
        /// <param name="UpperBit"></param>
        /// <param name="LowerBit"></param>
        /// <param name="value"></param>
        public void SetBits(uint RegisterIndex, uint UpperBit, uint LowerBit, ulong value, bool NoCallBack = false)
        {
            // Example: UpperBit 7 and LowerBit 4 give a 4-bit field, so max is 0xF and value may
            // be 0 to 15.
            if (UpperBit > 63)
                throw new Exception("SetBits: UpperBit cannot be greater than 63");

            ulong max = ((ulong)1 << (ushort)((UpperBit - LowerBit) + 1)) - 1;

            if (value > max)
            {
                throw new Exception("Set_Bits: value > bit range allows.");
            }

            if (LowerBit > UpperBit)
                throw new Exception("SetBits: UpperBit specified is > LowerBit");

            if (!RegisterIndexValid(RegisterIndex))
                throw new Exception("SetBits: Register Index is Invalid: Index = " + RegisterIndex);

   
            // The field mask moves to the field's position, so 0xF becomes 0xF0 in the example
            // above.
            max <<= (ushort)LowerBit;

            Register myReg = RegisterByAddress(RegisterIndex);

            // Clears the field's bits, then ORs in the shifted value; with Value 0x1234, field
            // 7..4 and value 0xA, the result is 0x12A4.
            myReg.Value = (uint)((myReg.Value & ~max) | (value << (ushort)LowerBit));

            // Re-derives the per-bit state from the new raw value, so the bit view agrees with
            // Value.
            RegisterControl.ValueToBits(myReg);

            if (!NoCallBack)
            {
                uint oldvalue = myReg.Value;
                // The callback receives Value by ref and may change it, for example to what the
                // target actually accepted.
                WriteRegisterCallback(ConvertRegIndex.Convert(myReg.RegIndex), ref myReg.Value);

                // Bits are re-derived only when the callback changed the value; otherwise the
                // earlier ValueToBits already holds.
                if (oldvalue != myReg.Value)
                    RegisterControl.ValueToBits(myReg);

            }

            // Redraws only when the changed register is the one on screen.
            if (RegisterIndex == lastRegIndex)
                DisplayRegister(lastRegIndex);
        }

        /// <summary>
        /// Blind Read Bits. Get the bits specified from the register specified by index.
        /// </summary>
        /// <param name="RegisterIndex"></param>
        /// <param name="UpperBit"></param>
        /// <param name="LowerBit"></param>
        public ulong GetBits(uint RegisterIndex, uint UpperBit, uint LowerBit)
        {

            if (UpperBit > 63)
                throw new Exception("GetBits: UpperBit cannot be greater than 63");

            if (LowerBit > UpperBit)
                throw new Exception("Get_Bits: UpperBit specified is > LowerBit");

            if (!RegisterIndexValid(RegisterIndex))
                throw new Exception("SetBits: Register Index is Invalid: Index = " + RegisterIndex);

            // Same mask as in SetBits: a field of (UpperBit - LowerBit + 1) bits shifted up to
            // LowerBit.
            ulong max = ((ulong)1 << (ushort)((UpperBit - LowerBit) + 1)) - 1;

            max <<= (ushort)LowerBit;

            Register myReg = RegisterByAddress(RegisterIndex);

            // With Value 0x12A4 and field 7..4 this masks to 0xA0 and shifts down to 0xA.
            return ((uint)(myReg.Value & max)) >> (ushort)LowerBit;

        }

        /// <summary>
        /// Replaces the whole raw value and refreshes its bits without calling
        /// WriteRegisterCallback.
        /// </summary>
        public void SetValue(uint RegisterIndex, uint Value, bool NoCallBack)
        {
            if (!RegisterIndexValid(RegisterIndex))
                throw new Exception("SetBits: Register Index is Invalid: Index = " + RegisterIndex);


            Register myReg = RegisterByAddress(RegisterIndex);

            myReg.Value = Value;

            RegisterControl.ValueToBits(myReg);

            {
                // The shown register is redrawn only when NoCallBack is true.
                if ((RegisterIndex == lastRegIndex) && NoCallBack)
                    DisplayRegister(lastRegIndex);
            }

        }
        #endregion

        #region Interface Properties

        [Browsable(true),
        Category("Appearance")]
        public string WriteAllRegistersText
        {
            // Backing text for the Write All button; setting it relabels the button at once.
            get { return myWriteAllRegistersText; }
            set
            {
                myWriteAllRegistersText = value;
                btnResendAll.Text = value;
            }
        }

        [Browsable(true),
        Category("Appearance")]
        public bool ToggleBitClick
        {
            // Exposed as a designer property; the code shown only stores it.
            get { return toggleBitClick; }
            set { toggleBitClick = value; }
        }

        /// <summary>
        /// The write, send-all, get and read delegates live on register1, so both controls invoke
        /// the same handler.
        /// </summary>
        public WriteRegisterCB WriteRegisterCallback
        {
            get
            {
                return register1.WriteRegisterCallback;
                
            }
            set
            {
                register1.WriteRegisterCallback = value;
            }
        }

        public SendAllRegistersCB SendAllRegistersCallback
        {
            get
            {
                return register1.SendAllRegisters;
            }
            set
            {
                register1.SendAllRegisters = value;
            }
        }

        public GetRegisterCB GetRegisterCallback
        {
            get
            {
                return register1.GetRegisterCallback;
            }
            set
            {
                register1.GetRegisterCallback = value;
            }
        }

        public ReadRegisterCB ReadRegisterCallback
        {
            get
            {
                return register1.ReadRegisterCallback;
            }
            set
            {
                register1.ReadRegisterCallback = value;
            }
        }

        #endregion


        /// <summary>
        /// Does nothing when no register has this index. Sets the button visibility, the register
        /// view, lastRegIndex and the spinner for the register at regIndex.
        /// </summary>
        public void DisplayRegister(int regIndex)
        {
            

            Register myReg = RegisterByAddress((uint)(regIndex));
            
            if (myReg != null)
            {
                // Any non-null WriteOnly or ReadOnly text hides the matching button, whatever the
                // text says.
                if(myReg.WriteOnly != null)
                    btnReadRegister.Visible = false;
                else
                    btnReadRegister.Visible = true;

                if (myReg.ReadOnly != null)
                    btnSendRegister.Visible = false;
                else
                    btnSendRegister.Visible = true;

                register1.DisplayRegister(myReg);
               
                // lastRegIndex comes from the register's own index, not from the argument.
                lastRegIndex = ConvertRegIndex.Convert(myReg.RegIndex);

                NoudNewValueEvents = true;
                // Maximum is set before Value, since NumericUpDown rejects a Value above Maximum;
                // BitLength 16 gives 65535.
                udNewValue.Maximum = (1L << myReg.BitLength) - 1;

                udNewValue.Value = (decimal)myReg.GetValue();

                btnSendRegister.Text = "Write Register " + regIndex;
                btnReadRegister.Text = "Read Register " + regIndex;
                NoudNewValueEvents = false;
              
            }

           
        }
                

        /// <summary>
        /// Clears the map first, so a reload replaces it. Dictionary.Add throws if two registers
        /// convert to the same index.
        /// </summary>
        private void BuildMap(RegisterDescriptors regDescriptors)
        {
            regMap.Clear();

            foreach (Register reg in regDescriptors.RegisterDescriptions)
            {
                regMap.Add((uint)(ConvertRegIndex.Convert(reg.RegIndex)), reg);
            }
        }

        /// <summary>
        /// Gives each register a back-reference to this control.
        /// </summary>
        private void SetParent(RegisterDescriptors regDescriptors)
        {
            foreach (Register reg in regDescriptors.RegisterDescriptions)
            {
                reg.parent = this;
            }
        }

        /// <summary>
        /// Returns null for an unknown address rather than throwing.
        /// </summary>
        public Register RegisterByAddress(uint address)
        {
            Register ret = null;
            if (regMap.ContainsKey(address))
            {
                ret =  regMap[address];
            }
            return ret;
        }
        
      
        public bool RegisterIndexValid(uint RegIndex)
        {
            return regMap.ContainsKey(RegIndex);
        }
        
       

        public DalvaTix()
        {
            InitializeComponent();
            // InitializeComponent sets DalvaTixParent to null, so the back-reference must be set
            // after it.
            register1.DalvaTixParent = this;
            ToolTip tooltip1 = new ToolTip();
            tooltip1.SetToolTip(this.cboHistory, "History of search items clicked on.");
            tooltip1.SetToolTip(this.cboSearch, "Type a bitfield name to search for occurrences in the registers.");

        }

        /// <summary>
        /// Loads a new register set and shows its first register. The file must describe at least
        /// one register, since the first node and first description are read directly.
        /// </summary>
        public void LoadDescriptionData(string registerViewXmlFilename)
        {
            XmlSerializer mySerializer = new XmlSerializer(typeof(RegisterDescriptors));

            StreamReader myFileStream = new StreamReader(registerViewXmlFilename);

            XmlReaderSettings readerSettings = new XmlReaderSettings();
            // DTDs are skipped and no resolver is set, so the reader fetches no external entities.
            readerSettings.DtdProcessing = DtdProcessing.Ignore;
            readerSettings.XmlResolver = null;
            XmlReader myXmlReader = XmlReader.Create(myFileStream, readerSettings);

            try
            {
                regs = (RegisterDescriptors)mySerializer.Deserialize(myXmlReader);
            }
            finally
            {
                // The stream is closed even if deserialization throws; the map and tree are then
                // left as they were.
                myFileStream.Close();
            }

            BuildMap(regs);

            SetParent(regs);

            treeView1.Nodes.Clear();

            PopulateTreeControl();

            lastSelected = treeView1.Nodes[0];

            // Shows the first node's register, the one lastSelected stands for.
            DisplayRegister(ConvertRegIndex.Convert(regs.RegisterDescriptions[0].RegIndex));


        }

        private void PopulateTreeControl()
        {
            foreach (Register reg in regs.RegisterDescriptions)
            {

                //Hex string conversion
                int regIndex = 0;
                // Only a lowercase "0x" prefix is read as hex. A failed hex parse leaves regIndex at 0,
                // and int.Parse throws on other non-decimal text.
                if (reg.RegIndex.StartsWith("0x"))
                    int.TryParse(reg.RegIndex.Substring(2), System.Globalization.NumberStyles.AllowHexSpecifier, null, out regIndex);
                else
                    regIndex = int.Parse(reg.RegIndex);

                // Node text is the index as at least two hex digits, a space, then the name;
                // "0x1A" gives "1A Name" and "5" gives "05 Name".
                string s = regIndex.ToString("X2");

                TreeNode node = new TreeNode(s + " " + reg.Name);

                // The tag carries the Register, so AfterSelect needs no lookup.
                node.Tag = reg;

                treeView1.Nodes.Add(node);
            }          
        }

        /// <summary>
        /// Writes the whole description set back to fileName, storing each bit's current value as
        /// its reset value.
        /// </summary>
        public void Save(string fileName)
        {
            StreamWriter sw = new StreamWriter(fileName);

            foreach (Register reg in regs.RegisterDescriptions)
            {
                for (int i = 0; i < reg.BitDescriptions.Count; i++)
                {
                    // Pairs BitDescriptions[i] with BitInfo[i] by position; a value of 5 is stored
                    // as "0x5".
                    reg.BitDescriptions[i].ResetValue = string.Format("0x{0:X}", reg.BitInfo[i].Value);
                }
            }

            XmlSerializer writeSerializer = new XmlSerializer(regs.GetType());

            writeSerializer.Serialize(sw, regs);

            sw.Flush();
            sw.Close();
        }

        private void btnRead_Click(object sender, EventArgs e)
        {
        }

        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
          
    
            // Remembered so the read and value handlers know some node has been chosen.
            lastSelected = e.Node;

            Register myReg = (Register)e.Node.Tag;

            // Only the exact text "Yes" disables editing here, unlike DisplayRegister's null test.
            if (myReg.ReadOnly == "Yes")
            {
                udNewValue.Enabled = false;
            }
            else
            {
                udNewValue.Enabled = true;
            }

            DisplayRegister(ConvertRegIndex.Convert(myReg.RegIndex));
          
        }

        private void refreshBtn_Click(object sender, EventArgs e)
        {
                        
        }
       

        private void register1_Load(object sender, EventArgs e)
        {

        }
       
        /// <summary>
        /// Acts only after a node has been chosen and never during DisplayRegister's own update of
        /// the spinner.
        /// </summary>
        private void udNewValue_ValueChanged(object sender, EventArgs e)
        {
            
         
            if (lastSelected != null)
            {
                if (!NoudNewValueEvents)
                {
                    // Pushes the typed value into the register view first, then offers it to the
                    // callback.
                    register1.WriteToCurrentRegister((uint)udNewValue.Value, true);

                    uint value = (uint)udNewValue.Value;


                    WriteRegisterCallback(lastRegIndex, ref value);

                    // If the callback changed the value, the stored register follows it and the
                    // view is redrawn; DisplayRegister sets the spinner with events suppressed, so
                    // this does not recurse.
                    if (value != (uint)udNewValue.Value)
                    {
                        Register myReg = RegisterByAddress((uint)lastRegIndex);

                        myReg.Value = value;

                        RegisterControl.ValueToBits(myReg);

                        DisplayRegister(lastRegIndex);
                    }
                  
                }
                
            }

        }


        /// <summary>
        /// Setting the spinner here fires udNewValue_ValueChanged, so the write path runs unless
        /// events are suppressed.
        /// </summary>
        internal void updateudNewValue(decimal value)
        {
            udNewValue.Value = value;
        }
    
        private void rbDec_CheckedChanged(object sender, EventArgs e)
        {
       
            // Hex and decimal only change how the spinner shows its number, not the value.
            udNewValue.Hexadecimal = !rbDec.Checked;
        }

        private void rbHex_MouseUp(object sender, MouseEventArgs e)
        {
            // Each MouseUp sets the other button to the opposite state, keeping exactly one format
            // chosen.
            rbDec.Checked = !rbHex.Checked;
        }

        private void rbDec_MouseUp(object sender, MouseEventArgs e)
        {
        
            rbHex.Checked = !rbDec.Checked;
        }

   
        private void rbHex_CheckedChanged(object sender, EventArgs e)
        {
            
            udNewValue.Hexadecimal = rbHex.Checked;
        }
        private void btnResendALL_Click(object sender, EventArgs e)
        {
            Resend_ALL();
        }

        /// <summary>
        /// Hands the full description list to the send-all delegate, which must be set beforehand.
        /// </summary>
        public void Resend_ALL()
        {
            SendAllRegistersCallback(regs.RegisterDescriptions);
        }

        private void btnSendCurrentRegister_Click(object sender, EventArgs e)
        {

        }

        private void btnRead_MouseDown(object sender, MouseEventArgs e)
        {
            if (lastSelected != null)
            {
                Register myReg = RegisterByAddress((uint)lastRegIndex);
                // The value before the read is kept in CurrentValue, then register1 performs the
                // read and the display is redrawn.
                CurrentValue = myReg.Value;
                register1.ReadFromCurrentRegister();
                DisplayRegister(lastRegIndex);
            }
        }

        private void btnRead_MouseUp(object sender, MouseEventArgs e)
        {

        }
      
        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Wired to both the search box and the tree. Any key first clears the placeholder or the
        /// earlier result count from the box.
        /// </summary>
        private void cboSearch_KeyPress(object sender, KeyPressEventArgs e)
        {
            int matchCount=0;

            if (cboSearch.Text.Contains("items found") || cboSearch.Text.Contains("Find:"))
                cboSearch.Text = "";

            if (e.KeyChar == (char)(Keys.Enter))
            {
                
                cboSearch.Items.Clear();
                // "*" lists every bitfield of every register except those named "0"; other text
                // matches names case-insensitively as a substring.
                if (cboSearch.Text == "*")
                {
                    foreach (uint address in regMap.Keys)
                    {
                        Register myReg = RegisterByAddress(address);
                        if (myReg != null)
                        {
                            foreach (BitDescription bd in myReg.BitDescriptions)
                            {
                                if (bd.Name.ToLower() != "0")
                                {
                              
                                    ComboboxItem item = new ComboboxItem();
                                    item.Text = bd.Name;
                                    // Each item keeps the register's address so that selecting it
                                    // can find the register.
                                    item.Value = (int)address;

                                    cboSearch.Items.Add(item);

                                    matchCount++;
                                }
                            
                            }
                        }
                    }

                }
                else
                {

                    foreach (uint address in regMap.Keys)
                    {
                        Register myReg = RegisterByAddress(address);
                        if (myReg != null)
                        {
                            foreach (BitDescription bd in myReg.BitDescriptions)
                            {
                                if (bd.Name.ToLower().Contains(cboSearch.Text.ToLower()))
                                {
                                    ComboboxItem item = new ComboboxItem();
                                    item.Text = bd.Name;
                                    item.Value = (int)address;

                                    cboSearch.Items.Add(item);

                                    matchCount++;
                                }
                            }
                        }
                    }
                }

                // One match fills the box with its name and adds it to the history; otherwise the
                // box shows the count, e.g. "3 items found---->".
                if (matchCount == 1)
                {
                    var item = (ComboboxItem)cboSearch.Items[0];
                    cboSearch.Text = item.Text;
                    if(!comboBoxContains(cboHistory,item.ToString()))
                       cboHistory.Items.Add(item);
                }
                else
                    cboSearch.Text = matchCount.ToString() + " items found---->";
               
            }
        }


        /// <summary>
        /// Out-of-range indexes are ignored. Setting SelectedNode raises AfterSelect, which
        /// displays the register.
        /// </summary>
        public void SelectRegister(int Index)
        {
            if(Index < treeView1.Nodes.Count && Index >= 0)
            {
                lastSelected = treeView1.Nodes[Index];

                treeView1.SelectedNode = treeView1.Nodes[Index];
                treeView1.Refresh();
            }
        }
        private void cboSearch_SelectedIndexChanged(object sender, EventArgs e)
        {
            
            if (cboSearch.SelectedItem != null)
            {
                int address = (cboSearch.SelectedItem as ComboboxItem).Value;

                // The address is turned into a tree position through its index in
                // RegisterDescriptions, which matches node order.
                treeView1.SelectedNode = treeView1.Nodes[regs.RegisterDescriptions.IndexOf(RegisterByAddress((uint)address))];

                if (!comboBoxContains(cboHistory, cboSearch.SelectedItem.ToString()))
                {
                    var item = new ComboboxItem();
                    item.Text = cboSearch.SelectedItem.ToString();
                    item.Value = address;
                    cboHistory.Items.Add(item);
                }



            }
        }

        /// <summary>
        /// Tests by substring, so a target "EN" counts as present when "ENABLE" is already listed.
        /// </summary>
        private bool comboBoxContains(ComboBox cbo, string target)
        {
            foreach (var item in cbo.Items)
                if (item.ToString().Contains(target))
                    return true;

            return false;            
                 
        }

        private void cboHistory_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cboHistory.SelectedItem != null)
            {
                int address = (cboHistory.SelectedItem as ComboboxItem).Value;

                // Selecting the node drives the display through AfterSelect.
                treeView1.SelectedNode = treeView1.Nodes[regs.RegisterDescriptions.IndexOf(RegisterByAddress((uint)address))];

            }
        }

        private void btnResendAll_Click_1(object sender, EventArgs e)
        {
            Resend_ALL();
        }

      
        private void btnSendRegister_Click(object sender, EventArgs e)
        {
          

            // Writes the stored value of the shown register through the callback; nothing happens
            // if no register is shown.
            Register myReg = RegisterByAddress((uint)lastRegIndex);
            if (myReg == null)
                return;

            uint value = myReg.Value;

            WriteRegisterCallback(ConvertRegIndex.Convert(myReg.RegIndex), ref myReg.Value);

            // As in SetBits, the bits and the view are refreshed only if the callback changed the
            // value.
            if (value != myReg.Value)
            {
                RegisterControl.ValueToBits(myReg);
                DisplayRegister(lastRegIndex);
            }
            
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            
            DisplayRegister(lastRegIndex);
        }

        private void cboHistory_SelectedIndexChanged()
        {

        }

        private void btnReadRegister_Click(object sender, EventArgs e)
        {
            if (lastSelected != null)
            {
                // Same read sequence as btnRead_MouseDown: save the old value, ask register1 to
                // read, redraw.
                Register myReg = RegisterByAddress((uint)lastRegIndex);
                CurrentValue = myReg.Value;
                register1.ReadFromCurrentRegister();
                DisplayRegister(lastRegIndex);
            }
        }

        private void treeView1_KeyDown(object sender, KeyEventArgs e)
        {
            if (treeView1.Nodes.Count == 0)
                return;

            // F5 asks for a hex address and selects the node whose label matches it.
            if (e.KeyCode == Keys.F5)
            {
                string response = "";
                // TreeNode.ToString gives "TreeNode: " plus the text, so token 1 is the hex label;
                // "TreeNode: 1A Name" yields "1A".
                string lobound = treeView1.Nodes[0].ToString().Split(' ')[1];
                string hibound = treeView1.Nodes[treeView1.Nodes.Count - 1].ToString().Split(' ')[1];
                string label;
                string[] tokens;

                int iLoBound = 0;
                int iHibound = 0;
                int iResponse = 0;

                response = InputBox.Show("Enter Hex Register Address (" + lobound + " to " + hibound + "):", "F5 - Go To Register #", "", this.Parent.Left + treeView1.Width, this.Parent.Top + this.Top);

                if (response != "")
                {
                    // A bound or reply that fails to parse stays 0, which changes the range check
                    // below.
                    if (int.TryParse(response, System.Globalization.NumberStyles.HexNumber, null, out iResponse))

                        if (int.TryParse(lobound, System.Globalization.NumberStyles.HexNumber, null, out iLoBound))

                            if (int.TryParse(hibound, System.Globalization.NumberStyles.HexNumber, null, out iHibound))
                            {

                            }
                    if (iResponse >= iLoBound)
                    {

                        if (iResponse <= iHibound)
                        {

                            for (int i = 0; i < treeView1.Nodes.Count; i++)
                            {

                                tokens = treeView1.Nodes[i].ToString().Split(' ');
                                if (tokens.GetUpperBound(0) > 0)
                                {
                                    label = tokens[1];

                                    // Labels are compared as text, case-insensitively: "1a" finds
                                    // "1A", but "A" does not find "0A".
                                    if (label.ToUpper() == response.ToUpper())
                                    {
                                        SelectRegister(i);
                                    }
                                }
                            }
                        }
                    }
                }



            }
        }

        /// <summary>
        /// Releases the designer's component container, then the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Designer layout: the tree, search and history boxes on the left, the value editor,
        /// buttons and register view on the right. The spinner starts in hex with a maximum of 255
        /// until DisplayRegister resets it, and the tree's key presses go to the search handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.treeView1 = new TreeView();
            this.splitContainer1 = new SplitContainer();
            this.cboHistory = new ComboBox();
            this.btnResendAll = new WelrevexButton();
            this.cboSearch = new ComboBox();
            this.btnRefresh = new WelrevexButton();
            this.btnSendRegister = new WelrevexButton();
            this.btnReadRegister = new WelrevexButton();
            this.label1 = new Label();
            this.rbDec = new RadioButton();
            this.rbHex = new RadioButton();
            this.udNewValue = new NumericUpDown();
            this.comboBox2 = new ComboBox();
            this.register1 = new RegisterControl();
            ((ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((ISupportInitialize)(this.udNewValue)).BeginInit();
            this.SuspendLayout();
            // 
            // treeView1
            // 
            this.treeView1.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.treeView1.Location = new Point(3, 35);
            this.treeView1.Name = "treeView1";
            this.treeView1.Size = new Size(158, 506);
            this.treeView1.TabIndex = 1;
            this.treeView1.AfterSelect += new TreeViewEventHandler(this.treeView1_AfterSelect);
            this.treeView1.KeyDown += new KeyEventHandler(this.treeView1_KeyDown);
            this.treeView1.KeyPress += new KeyPressEventHandler(this.cboSearch_KeyPress);
            // 
            // splitContainer1
            // 
            this.splitContainer1.BorderStyle = BorderStyle.FixedSingle;
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.Location = new Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.cboHistory);
            this.splitContainer1.Panel1.Controls.Add(this.btnResendAll);
            this.splitContainer1.Panel1.Controls.Add(this.cboSearch);
            this.splitContainer1.Panel1.Controls.Add(this.treeView1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.btnRefresh);
            this.splitContainer1.Panel2.Controls.Add(this.btnSendRegister);
            this.splitContainer1.Panel2.Controls.Add(this.btnReadRegister);
            this.splitContainer1.Panel2.Controls.Add(this.label1);
            this.splitContainer1.Panel2.Controls.Add(this.rbDec);
            this.splitContainer1.Panel2.Controls.Add(this.rbHex);
            this.splitContainer1.Panel2.Controls.Add(this.udNewValue);
            this.splitContainer1.Panel2.Controls.Add(this.comboBox2);
            this.splitContainer1.Panel2.Controls.Add(this.register1);
            this.splitContainer1.Size = new Size(957, 596);
            this.splitContainer1.SplitterDistance = 166;
            this.splitContainer1.TabIndex = 2;
            // 
            // cboHistory
            // 
            this.cboHistory.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right)));
            this.cboHistory.FormattingEnabled = true;
            this.cboHistory.Location = new Point(3, 570);
            this.cboHistory.Name = "cboHistory";
            this.cboHistory.Size = new Size(158, 21);
            this.cboHistory.TabIndex = 13;
            this.cboHistory.Text = "History";
            this.cboHistory.SelectedIndexChanged += new EventHandler(this.cboHistory_SelectedIndexChanged);
            // 
            // btnResendAll
            // 
            this.btnResendAll.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.btnResendAll.Font = new Font("Arial", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnResendAll.Location = new Point(5, 3);
            this.btnResendAll.Name = "btnResendAll";
            this.btnResendAll.Size = new Size(154, 26);
            this.btnResendAll.TabIndex = 12;
            this.btnResendAll.Text = "Write All Registers";
            this.btnResendAll.UseVisualStyleBackColor = true;
            this.btnResendAll.Click += new EventHandler(this.btnResendAll_Click_1);
            // 
            // cboSearch
            // 
            this.cboSearch.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right)));
            this.cboSearch.FormattingEnabled = true;
            this.cboSearch.Location = new Point(3, 547);
            this.cboSearch.Name = "cboSearch";
            this.cboSearch.Size = new Size(158, 21);
            this.cboSearch.TabIndex = 12;
            this.cboSearch.Text = "Find: Bit Fields";
            this.cboSearch.SelectedIndexChanged += new EventHandler(this.cboSearch_SelectedIndexChanged);
            this.cboSearch.KeyPress += new KeyPressEventHandler(this.cboSearch_KeyPress);
            // 
            // btnRefresh
            // 
            this.btnRefresh.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.btnRefresh.Font = new Font("Arial", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnRefresh.Location = new Point(244, 5);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new Size(119, 20);
            this.btnRefresh.TabIndex = 13;
            this.btnRefresh.Text = "Refresh";
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Visible = false;
            this.btnRefresh.Click += new EventHandler(this.btnRefresh_Click);
            // 
            // btnSendRegister
            // 
            this.btnSendRegister.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.btnSendRegister.Font = new Font("Arial", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnSendRegister.Location = new Point(628, 5);
            this.btnSendRegister.Name = "btnSendRegister";
            this.btnSendRegister.Size = new Size(138, 22);
            this.btnSendRegister.TabIndex = 12;
            this.btnSendRegister.Text = "Write Register";
            this.btnSendRegister.UseVisualStyleBackColor = true;
            this.btnSendRegister.Click += new EventHandler(this.btnSendRegister_Click);
            // 
            // btnReadRegister
            // 
            this.btnReadRegister.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.btnReadRegister.BackColor = SystemColors.ButtonFace;
            this.btnReadRegister.Font = new Font("Arial", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnReadRegister.Location = new Point(484, 5);
            this.btnReadRegister.Name = "btnReadRegister";
            this.btnReadRegister.Size = new Size(138, 22);
            this.btnReadRegister.TabIndex = 11;
            this.btnReadRegister.Text = "Read Register";
            this.btnReadRegister.UseVisualStyleBackColor = false;
            this.btnReadRegister.Click += new EventHandler(this.btnReadRegister_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new Font("Arial", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new Point(3, 8);
            this.label1.Name = "label1";
            this.label1.Size = new Size(44, 16);
            this.label1.TabIndex = 9;
            this.label1.Text = "Value:";
            // 
            // rbDec
            // 
            this.rbDec.AutoSize = true;
            this.rbDec.Font = new Font("Arial", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.rbDec.Location = new Point(189, 6);
            this.rbDec.Name = "rbDec";
            this.rbDec.Size = new Size(49, 20);
            this.rbDec.TabIndex = 8;
            this.rbDec.Text = "Dec";
            this.rbDec.UseVisualStyleBackColor = true;
            this.rbDec.MouseUp += new MouseEventHandler(this.rbDec_MouseUp);
            // 
            // rbHex
            // 
            this.rbHex.AutoSize = true;
            this.rbHex.Checked = true;
            this.rbHex.Font = new Font("Arial", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.rbHex.Location = new Point(139, 6);
            this.rbHex.Name = "rbHex";
            this.rbHex.Size = new Size(49, 20);
            this.rbHex.TabIndex = 7;
            this.rbHex.TabStop = true;
            this.rbHex.Text = "Hex";
            this.rbHex.UseVisualStyleBackColor = true;
            this.rbHex.CheckedChanged += new EventHandler(this.rbHex_CheckedChanged);
            this.rbHex.MouseUp += new MouseEventHandler(this.rbHex_MouseUp);
            // 
            // udNewValue
            // 
            this.udNewValue.Hexadecimal = true;
            this.udNewValue.Location = new Point(52, 6);
            this.udNewValue.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.udNewValue.Name = "udNewValue";
            this.udNewValue.Size = new Size(81, 20);
            this.udNewValue.TabIndex = 6;
            this.udNewValue.ValueChanged += new EventHandler(this.udNewValue_ValueChanged);
            // 
            // comboBox2
            // 
            this.comboBox2.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.comboBox2.FormattingEnabled = true;
            this.comboBox2.Items.AddRange(new object[] { "Options" });
            this.comboBox2.Location = new Point(369, 5);
            this.comboBox2.Name = "comboBox2";
            this.comboBox2.Size = new Size(109, 21);
            this.comboBox2.TabIndex = 3;
            this.comboBox2.Visible = false;
            // 
            // register1
            // 
            this.register1.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.register1.GetRegisterCallback = null;
            this.register1.Location = new Point(3, 32);
            this.register1.DalvaTixParent = null;
            this.register1.Name = "register1";
            this.register1.ReadRegisterCallback = null;
            this.register1.SendAllRegisters = null;
            this.register1.Size = new Size(778, 559);
            this.register1.TabIndex = 0;
            this.register1.WriteRegisterCallback = null;
            this.register1.Load += new EventHandler(this.register1_Load);
            // 
            // DalvaTix
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Name = "DalvaTix";
            this.Size = new Size(957, 596);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((ISupportInitialize)(this.udNewValue)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// List entry for the search and history boxes: Text is shown and Value keeps the register
        /// address.
        /// </summary>
        public class ComboboxItem
        {
            public string Text { get; set; }
            public int Value { get; set; }

            public override string ToString()
            {
                return Text;
            }
        }

    }
   
}
