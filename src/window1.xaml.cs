/*
 * Shows a small window with an on/off switch and two radio buttons (RadioAC, RadioACDC) that pick
 * between the AC and ACDC modes of a device through a WMI method, or turn the device off.
 * Window_Loaded runs first. It exits if another copy of the process is running, picks an INI
 * section from the current culture and fills the texts from UsbChargeLang.ini. It mirrors the
 * layout for section 600 and reads the device's current mode to set the switch and radios. The
 * knob btSwitch is moved by a TranslateTransform: position holds its resting offset and
 * currentPosition its live one, and the drag handlers, CheckSwitch, bk_Click and RadioDisable all
 * share both fields. When the knob rests at the start end the switch is on and ChangeTo_BtnOn
 * resends the chosen mode; at the far end ChangeTo_BtnOff sends off, and Button_Click or
 * Button_Click_1 save the radio choice so it can be restored when the device reports off mode.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Windows.Documents;
using System.Windows.Media.Imaging;
using System.Management;
using System.Globalization;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using System.IO;

namespace UsbChargeSetting
{
    /// <summary>
    /// Window1.xaml 的交互逻辑
    /// </summary>
    public partial class Window1 : Window
    {

       

        /// <summary>
        /// Wires the knob drag. A press on btSwitch starts it, moves anywhere in the window drag
        /// the knob, and a release or leaving the window ends it through CheckSwitch. A press on bk
        /// toggles the switch at once. The move and release handlers are window-level preview
        /// handlers, so they still fire when the pointer leaves the knob during a drag.
        /// </summary>
        public Window1()
        {
            
            InitializeComponent();
            bk.MouseLeftButtonDown += new MouseButtonEventHandler(Switch_OnMouseDown);
            btSwitch.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(OnMouseDown);
            PreviewMouseMove += new MouseEventHandler(OnMouseMove);
            MouseLeave += new MouseEventHandler(OnMouseLeave);
            PreviewMouseLeftButtonUp += new MouseButtonEventHandler(OnMouseUp);
            // IsOn starts false, matching the knob at offset 0. Window_Loaded may later move the
            // knob through RadioDisable without changing IsOn.
            IsOn = false;
        }

        /// <summary>
        /// Raised only when IsOn actually changes, and it carries the new value. Subscribing is
        /// optional, so each raise checks for null first.
        /// </summary>
        public delegate void SwitchedEventHandler(bool isOn);
        public event SwitchedEventHandler Switched;


        private bool bMouseDown;      //定义鼠标是否按下   
        private Point pMousedown;     //定义是点中的点   

        /// <summary>
        /// Set to true by Window_Loaded when the device reports off mode.
        /// </summary>
        private bool bIsFirstOff;

        /// <summary>
        /// False while the pointer is over a radio and the switch is off;
        /// Window1_PreviewMouseLeftButtonDown then swallows left presses.
        /// </summary>
        public bool bIsClickOk = true;
        /// <summary>
        /// Tracks the switch state: ChangeTo_BtnOn sets it true, and ChangeTo_BtnOff, RadioDisable
        /// and bk_Click turning off set it false. The radio MouseEnter handlers read it.
        /// </summary>
        public bool bIsEnable = true;

        /// <summary>
        /// Relative WMI object path, taken from the text after the first colon of the instance path
        /// found in Window_Loaded. It stays empty until then, and SetACWmi, SetACDCWmi and
        /// SetOffWmi bind to it.
        /// </summary>
        private string strManageObj = "";
        /// <summary>
        /// Application base folder, set in Window_Loaded. It prefixes the INI and image file names,
        /// so calls made before load get a bare relative name.
        /// </summary>
        private string strPath = "";


        /// <summary>
        /// Declared without a CharSet, so the ANSI entry point is used and ReadString gets raw
        /// bytes back.
        /// </summary>
        [DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
        private static extern int GetPrivateProfileString(string section, string key, string def, Byte[] retVal, int size, string filePath); //filePath===是ini路径

        /// <summary>
        /// Returns false on failure; WriteString turns that into an exception.
        /// </summary>
        [DllImport("kernel32", EntryPoint = "WritePrivateProfileString")]
        private static extern bool WritePrivateProfileString(string section, string key, string val, string filePath);

        /// <summary>
        /// True when the knob last snapped to the far end (offset Width), false at the start end.
        /// </summary>
        public bool IsOn { get; set; }
        /// <summary>
        /// Horizontal pointer distance since the press on the knob, in window coordinates.
        /// </summary>
        private double shift;
        /// <summary>
        /// Offset where the knob rests, or is animating toward, after the last snap or toggle.
        /// </summary>
        private double position;
        /// <summary>
        /// Offset during a drag, and the start value of each snap animation.
        /// </summary>
        private double currentPosition;

        /// <summary>
        /// Extra offset for the mirrored layout (section 600). Window_Loaded shifts every control
        /// by it, so there the knob rests between 10 and Width + 10.
        /// </summary>
        double FirstPos=10;
        /// <summary>
        /// True while the switch is on. CheckSwitch and bk_Click update it, and Window_Loaded
        /// clears it in off mode.
        /// </summary>
        bool bIsOpen = true;

        /// <summary>
        /// INI section number from LoadLocaleLanguageNet. It is 1 until Window_Loaded runs, and 600
        /// selects the mirrored layout.
        /// </summary>
        int iLocLan = 1;

        /// <summary>
        /// Toggles between the two ends, deciding only on whether position is 0. With Width 30 and
        /// position 0 the knob animates 0 to 30 over 0.03 s, and IsOn becomes true with
        /// Switched(true) raised if it was false. This path calls neither ChangeTo_BtnOn nor
        /// ChangeTo_BtnOff and ignores FirstPos.
        /// </summary>
        private void Switch_OnMouseDown(object sender, EventArgs e)
        {
            try
            {
                currentPosition = position;
                if (currentPosition == 0)
                {
                    position = btSwitch.Width;
                    if (!IsOn && Switched != null)
                    {
                        Switched(true);
                    }
                    IsOn = true;
                }
                else
                {
                    position = 0;
                    if (IsOn && Switched != null)
                    {
                        Switched(false);
                    }
                    IsOn = false;
                }

                TranslateTransform tran = new TranslateTransform(currentPosition, 0);
                btSwitch.RenderTransform = tran;
                // The duration is the distance divided by 1000 seconds, so the knob moves 1000
                // units per second. A zero distance gives a zero-length animation.
                DoubleAnimation anim = new DoubleAnimation(currentPosition, position, TimeSpan.FromSeconds(Math.Abs(currentPosition - position) / 1000.0));
                tran.BeginAnimation(TranslateTransform.XProperty, anim);
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
            }
        }

        /// <summary>
        /// Records the press point so OnMouseMove can measure the drag from it.
        /// </summary>
        private void OnMouseDown(object sender, EventArgs e)
        {
            pMousedown = Mouse.GetPosition(this);
            bMouseDown = true;
        }

        /// <summary>
        /// While the button is held after a press on the knob, the knob follows the pointer from
        /// where it rested.
        /// </summary>
        private void OnMouseMove(object sender, EventArgs e)
        {
            if (bMouseDown)
            {
                Point pCurrent = Mouse.GetPosition(this);
                shift = pCurrent.X - pMousedown.X;
                // In section 600 the shift is subtracted and the result is clamped to
                // FirstPos..Width+FirstPos. For example, position 10, Width 30 and shift -15 give
                // 25, while shift -40 gives 50, clamped to 40.
                if (iLocLan == 600)
                {
                    currentPosition = position - shift;
                    if (currentPosition < FirstPos)
                    {
                        currentPosition = FirstPos;
                    }
                    if (currentPosition - FirstPos > btSwitch.Width)
                    {
                        currentPosition = btSwitch.Width + FirstPos;
                    }
                }
                else
                {
                    // Otherwise the offset is clamped to 0..Width. For example, position 0, shift
                    // 50 and Width 30 give 30, and shift -5 gives 0.
                    currentPosition = position + shift;
                    if (currentPosition < 0)
                    {
                        currentPosition = 0;
                    }
                    if (currentPosition > btSwitch.Width)
                    {
                        currentPosition = btSwitch.Width;
                    }
                }
                // A fresh transform on each move replaces whatever snap animation was running, so
                // the knob tracks the pointer at once.
                btSwitch.RenderTransform = new TranslateTransform(currentPosition, 0);
            }
        }

        /// <summary>
        /// Leaving the window ends a drag the same way a release does, so the knob never stays
        /// halfway.
        /// </summary>
        private void OnMouseLeave(object sender, EventArgs e)
        {
            CheckSwitch();
        }

        private void OnMouseUp(object sender, EventArgs e)
        {
            CheckSwitch();
        }

        /// <summary>
        /// Ends a drag and snaps the knob. It acts only if the press began on the knob, so releases
        /// elsewhere do nothing. Clearing bMouseDown first makes a later leave after the release
        /// return at once.
        /// </summary>
        private void CheckSwitch()
        {
            if (!bMouseDown)
            {
                return;
            }

            bMouseDown = false;
            // This snaps to the nearer end. With Width 30, a release at 16 goes to 30, and a
            // release at 15 goes back to 0. Mirrored, the midpoint is shifted by 10 as well (25).
            if (currentPosition > btSwitch.Width / 2 + (iLocLan == 600 ? FirstPos : 0))
            {
                position = btSwitch.Width;
                if (!IsOn && Switched != null)
                {
                    Switched(true);
                }
                IsOn = true;
            }
            else
            {
                position = 0;
                if (IsOn && Switched != null)
                {
                    Switched(false);
                }
                IsOn = false;
            }

            // The snap animation starts from the release point, not from the old rest offset.
            TranslateTransform tran = new TranslateTransform(currentPosition, 0);
            btSwitch.RenderTransform = tran;

            // In the mirrored layout both rest targets move by FirstPos: 0 becomes 10 and Width
            // becomes Width + 10. With Width 30, a release at 28 targets 40 and a release at 12
            // targets 10.
            if (iLocLan == 600)
            {
                if (position == 0)
                {
                    position = FirstPos;
                }
                if (currentPosition == btSwitch.Width + FirstPos || currentPosition > btSwitch.Width / 2 + FirstPos)
                {
                    position = position + FirstPos;
                }
            }

            DoubleAnimation anim = new DoubleAnimation(currentPosition, position, TimeSpan.FromSeconds(Math.Abs(currentPosition - position) / 1000.0));
            tran.BeginAnimation(TranslateTransform.XProperty, anim);

            // Resting at the start end means on, so the chosen mode is resent; the far end means
            // off. The mirrored branch compares with FirstPos because the target was shifted
            // above. For example, a mirrored release at 12 ends at 10 and calls ChangeTo_BtnOn.
            if (iLocLan == 600)
            {
                if (position == FirstPos)
                {
                    ChangeTo_BtnOn();
                    bIsOpen = true;
                }
                else
                {
                    ChangeTo_BtnOff();
                    bIsOpen = false;
                }
            }
            else if (position == 0)
            {
                ChangeTo_BtnOn();
                bIsOpen = true;
            }
            else
            {
                ChangeTo_BtnOff();
                bIsOpen = false;
            }
        }
		
        //写入ini文件
        public void WriteString(string Section, string Ident, string Value)
        {
            // strPath is the folder set in Window_Loaded, so this file sits next to the program.
            string strFile = strPath + "UsbChargeLang.ini";
            if (WritePrivateProfileString(Section, Ident, Value, strFile) == false)
            {
                // Neither Button_Click nor Button_Click_1 catches this, so a failed write leaves
                // them before Close runs.
                throw (new ApplicationException("写Ini文件出错"));
            }
        }

        //读取ini文件
        public string ReadString(string Section, string Ident, string Default)
        {
            string strFile = strPath + "UsbChargeLang.ini";
            // The buffer holds 65535 bytes, but the size passed is its upper bound, 65534.
            Byte[] Buffer = new Byte[65535];
            // The call returns the count of characters copied, not counting the terminating nul.
            // When the key is missing, Default is copied instead.
            int bufLen = GetPrivateProfileString(Section, Ident, Default, Buffer, Buffer.GetUpperBound(0), strFile);
            System.Text.Encoding enc = System.Text.Encoding.UTF8;
            // The whole buffer is decoded as UTF-8, cut to the returned length, then stripped of
            // surrounding whitespace and trailing nul characters.
            string strConvertString = enc.GetString(Buffer);
            strConvertString = strConvertString.Substring(0, bufLen);
            string s = strConvertString.Trim();
            return s.TrimEnd(new char[] { '\0' });
        }

        /// <summary>
        /// Saves the radio choice under section UsbChargeStatus, key S1: "1" when AC is checked,
        /// otherwise "0". Window_Loaded reads this back when the device reports off mode. The
        /// window then closes.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (RadioAC.IsChecked == true)
            {
                WriteString("UsbChargeStatus", "S1", "1");

            }
            else
            {
                WriteString("UsbChargeStatus", "S1", "0");
            }
            Close();   
        }

        private void Button_MouseMove(object sender, MouseEventArgs e)
        {
        }

        private void Button_MouseDown(object sender, MouseButtonEventArgs e)
        {

        }

        /// <summary>
        /// Lets the borderless window be moved by holding the left button and dragging.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        /// <summary>
        /// Same as Button_Click, except it writes only when one of the radios is checked. With
        /// neither checked, the stored value is left as it was.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            if (RadioAC.IsChecked == true)
            {
                WriteString("UsbChargeStatus", "S1", "1");

            }
            else if(RadioACDC.IsChecked == true)
            {
                WriteString("UsbChargeStatus", "S1", "0");
            }
            Close();
        }

        /// <summary>
        /// Sends ctrl_param 1 (AC) through device_ctrl on the object named by strManageObj. Any
        /// error is shown in a message box and swallowed, so the window stays open. SetACDCWmi and
        /// SetOffWmi differ only in ctrl_param.
        /// </summary>
        private void SetACWmi()
        {
            try
            {
                ManagementObject mgmt = new ManagementObject("root\\WMI", strManageObj, null);
                // GetMethodParameters returns the method's input parameter object, whose fields
                // are then filled in by name.
                ManagementBaseObject InPar = mgmt.GetMethodParameters("device_ctrl");
                InPar["ctrl_param"] = 1;   //AC
                // The same device_id goes to all three control calls and to device_status in
                // Window_Loaded.
                InPar["device_id"] = 393249;
                mgmt.InvokeMethod("device_ctrl", InPar, null);
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
            }
        }

        /// <summary>
        /// Same call as SetACWmi with ctrl_param 3 (ACDC).
        /// </summary>
        private void SetACDCWmi()
        {
            try
            {
                ManagementObject mgmt = new ManagementObject("root\\WMI", strManageObj, null);
                ManagementBaseObject InPar = mgmt.GetMethodParameters("device_ctrl");
                InPar["ctrl_param"] = 3;   //ACDC
                InPar["device_id"] = 393249;
                mgmt.InvokeMethod("device_ctrl", InPar, null);
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
            }        
        }

        /// <summary>
        /// Same call as SetACWmi with ctrl_param 0 (off).
        /// </summary>
        private void SetOffWmi()
        {
            try
            {
                ManagementObject mgmt = new ManagementObject("root\\WMI", strManageObj, null);
                ManagementBaseObject InPar = mgmt.GetMethodParameters("device_ctrl");
                InPar["ctrl_param"] = 0;   //Off
                InPar["device_id"] = 393249;
                mgmt.InvokeMethod("device_ctrl", InPar, null);
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
            }       
        }


        /// <summary>
        /// Maps the current culture's LCID to an INI section number, with 1 as the default. Each
        /// test is separate, but the LCID lists don't overlap, so at most one matches: 3082 gives
        /// 500 and 2052 gives 101. Window_Loaded also uses the result to pick font sizes, spacing
        /// and the mirrored layout.
        /// </summary>
        private int LoadLocaleLanguageNet()
        {

            long iLocaleID;
            int  iLang=1; //Default is English            
            
            // This reads CurrentCulture, the formatting culture, not CurrentUICulture.
            iLocaleID =  CultureInfo.CurrentCulture.LCID ;

            //Chinese-Traditional
            if ((iLocaleID == 1028) ||
                (iLocaleID == 3076) ||
                (iLocaleID == 4100))
            {
                iLang = 100;
            }

            //Chinese-Simplified
            if (iLocaleID == 2052)
            {
                iLang = 101;
            }

            //Japanese
            if (iLocaleID == 1041)
            {
                iLang = 102;
            }
            //Korean
            if (iLocaleID == 1042)
            {
                iLang = 103;
            }
            //Thai
            if (iLocaleID == 1054)
            {
                iLang = 105;
            }
            //Turkish
            if (iLocaleID == 1055)
            {
                iLang = 106;
            }

            //Russian
            if (iLocaleID == 1049)
            {
                iLang = 200;
            }

            //Czech
            if (iLocaleID == 1029)
            {
                iLang = 201;
            }

            //Slovak
            if (iLocaleID == 1051)
            {
                iLang = 203;
            }

            //Hungarian
            if (iLocaleID == 1038)
            {
                iLang = 206;
            }

            //Italian
            if (iLocaleID == 1040 || iLocaleID == 2064)
            {
                iLang = 301;
            }

            //German
            if (iLocaleID == 1031 || iLocaleID == 2055 || iLocaleID == 3079 || iLocaleID == 4103)
            {
                iLang = 302;
            }

            //French
            if (iLocaleID == 1036 || iLocaleID == 2060 || iLocaleID == 3084 || iLocaleID == 4108 ||
                iLocaleID == 5132 || iLocaleID == 6156)
            {
                iLang = 303;
            }

            //Dutch
            if (iLocaleID == 1043 || iLocaleID == 2067)
            {
                iLang = 401;
            }

            //Spanish
            if (iLocaleID == 1034 || iLocaleID == 2058 || iLocaleID == 3082 || iLocaleID == 4106 ||
                iLocaleID == 5130 || iLocaleID == 6154 || iLocaleID == 7178 || iLocaleID == 8202 ||
                iLocaleID == 9226 || iLocaleID == 10250 || iLocaleID == 11274 || iLocaleID == 12298 ||
                iLocaleID == 13322 || iLocaleID == 14346 || iLocaleID == 15370 || iLocaleID == 16394 ||
                iLocaleID == 17418 || iLocaleID == 18442 || iLocaleID == 19466 || iLocaleID == 20490)
            {
                iLang = 500;
            }

            //Portuguese-Brazil
            if (iLocaleID == 1046)
            {
                iLang = 501;
            }
            //Portuguese-Portugal
            if (iLocaleID == 2070)
            {
                iLang = 502;
            }
            //arabic
            if (iLocaleID == 1025 || iLocaleID == 2049 || iLocaleID == 3073 || iLocaleID == 4097 ||
                iLocaleID == 5121 || iLocaleID == 6145 || iLocaleID == 7169 || iLocaleID == 8193 ||
                iLocaleID == 9217 || iLocaleID == 10241 || iLocaleID == 11265 || iLocaleID == 12289 ||
                iLocaleID == 13313 || iLocaleID == 14337 || iLocaleID == 15361 || iLocaleID == 16385)
            {
                // 600 is the value the layout code tests to mirror the window.
                iLang = 600;
            }
            
            return iLang;    
        }


        /// <summary>
        /// Load-time setup in order: single-copy check, paths, texts, layout, then device state.
        /// strPath must be set before any ReadString or image call.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The count includes this process, so a second running copy closes itself.
            if (Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName).Length > 1)
            {
                Close();
                return;
            }
            strPath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
            
            // The section name is the number as text, for example "500".
            iLocLan = LoadLocaleLanguageNet();
            OnTxb.Text = ReadString(iLocLan.ToString(), "S9", "");
            OffTxb.Text = ReadString(iLocLan.ToString(), "S10", "");
            // Sections 206, 301, 102 and 502 get smaller fonts on some labels.
            if (iLocLan == 206)
            {
                OnTxb.FontSize = 11;
                OffTxb.FontSize = 11;
            }

            RadioAC.Content = ReadString(iLocLan.ToString(), "S11", "");
            if (iLocLan == 301)
            {
                RadioAC.FontSize = 11;
                RadioACDC.FontSize = 11;

            }
            if (iLocLan == 102 || iLocLan == 502 )
            {
                RadioAC.FontSize = 10;
                RadioACDC.FontSize = 10;
            }

            RadioACDC.Content = ReadString(iLocLan.ToString(), "S12", "");

            string strLocal="";
            string strLocal1 = "";
            string strLocal2="";
            string strLocal201="";
            string strLocal201_1 = "";
            string strLocal202 = "";
            string strLocal203 = "";
            string strLocal3="";
            string strLocal4="";
            string strLocal5="";
            string strLocal501 = "";
            string strLocal502 = "";
            string strLocal503 = "";
            string strLocal504 = "";            
            string strLocal6 = "";

            // The first paragraph uses S1, S2 and S21 to S24, the second S3, and the third S4, S5,
            // S51 to S54, S6 and S7. Missing keys read as empty strings.
            strLocal = ReadString(iLocLan.ToString(), "S1", "");
            strLocal1 = ReadString(iLocLan.ToString(), "S2", "");

            strLocal201 = ReadString(iLocLan.ToString(), "S21", "");
            strLocal201_1 = ReadString(iLocLan.ToString(), "S22", "");
            strLocal202 = ReadString(iLocLan.ToString(), "S23", "");
            strLocal203 = ReadString(iLocLan.ToString(), "S24", "");

            strLocal2 = ReadString(iLocLan.ToString(), "S3", "");
            strLocal3 = ReadString(iLocLan.ToString(), "S4", "");
            strLocal4 = ReadString(iLocLan.ToString(), "S5", "");

            strLocal501 = ReadString(iLocLan.ToString(), "S51", "");
            strLocal502 = ReadString(iLocLan.ToString(), "S52", "");
            strLocal503 = ReadString(iLocLan.ToString(), "S53", "");
            strLocal504 = ReadString(iLocLan.ToString(), "S54", "");

            strLocal5 = ReadString(iLocLan.ToString(), "S6", "");
            strLocal6 = ReadString(iLocLan.ToString(), "S7", "");

            FlowDocument doc = new FlowDocument();

            Paragraph para0 = new Paragraph();

            
            Run run0 = new Run(strLocal);

            // The trailing spaces keep adjacent runs from running together; the S1 run and the S7
            // run get none.
            strLocal1 = strLocal1 +" ";
            Run run1 = new Run(strLocal1);

            strLocal201 = strLocal201 + " ";
            Run run0201 = new Run(strLocal201);
            // The S21 and S23 runs in the first paragraph and the S51 and S53 runs in the third
            // are drawn in blue.
            run0201.Foreground = new SolidColorBrush(Color.FromRgb(53, 121, 233));

            strLocal201_1 = strLocal201_1 + " ";
            Run run201_1 = new Run(strLocal201_1);

            strLocal202 = strLocal202 + " ";
            Run run202 = new Run(strLocal202);
            run202.Foreground = new SolidColorBrush(Color.FromRgb(53, 121, 233));

            Run run203;
            // Sections 103 and 106 add a space after S24 and append a further run, S25.
            if (iLocLan == 103 || iLocLan == 106)
            {
                strLocal203 = strLocal203 + " ";
                run203 = new Run(strLocal203);
            }
            else
            {
                run203 = new Run(strLocal203);
            }



            para0.Inlines.Add(run0);
            para0.Inlines.Add(run1);

            para0.Inlines.Add(run0201);
            para0.Inlines.Add(run201_1);

            para0.Inlines.Add(run202);
            para0.Inlines.Add(run203);

            Run run505;
            if (iLocLan == 103 || iLocLan == 106)
            {
                run505 = new Run(ReadString(iLocLan.ToString(), "S25", ""));
                para0.Inlines.Add(run505);
            }
            



            Paragraph para1 = new Paragraph();

            Run run201 = new Run(strLocal2);
            para1.Inlines.Add(run201);

            Paragraph para2 = new Paragraph();
            

            // Newlines inside the paragraph break the lines after S4, S54 and S6.
            strLocal3 = strLocal3 +"\n";
            Run run3 = new Run(strLocal3);

            strLocal4 = strLocal4 + " ";
            Run run4 = new Run(strLocal4);

            strLocal501 = strLocal501 + " ";
            Run run501 = new Run(strLocal501);
            run501.Foreground = new SolidColorBrush(Color.FromRgb(53, 121, 233));

            strLocal502 = strLocal502 + " ";
            Run run502s = new Run(strLocal502);

            strLocal503 = strLocal503 + " ";
            Run run503s = new Run(strLocal503);
            strLocal504 = strLocal504 +"\n";
            run503s.Foreground = new SolidColorBrush(Color.FromRgb(53, 121, 233));
            Run run504s = new Run(strLocal504);

            strLocal5 = strLocal5 + "\n";
            Run run505s = new Run(strLocal5);

            Run run506 = new Run(strLocal6);   //没有空格

            para2.Inlines.Add(run3);
            para2.Inlines.Add(run4);
            para2.Inlines.Add(run501);
            para2.Inlines.Add(run502s);
            para2.Inlines.Add(run503s);
            para2.Inlines.Add(run504s);
            para2.Inlines.Add(run505s);
            para2.Inlines.Add(run506);


            doc.Blocks.Add(para0);
            doc.Blocks.Add(para1);
            doc.Blocks.Add(para2);
            txtNotice.Document = doc;


            // Mirrored layout: right-to-left flow, right-aligned text, then every listed control
            // is shifted by FirstPos.
            if (iLocLan == 600)
            {
                txtNotice.FlowDirection = FlowDirection.RightToLeft; 
                FlowDirection = FlowDirection.RightToLeft;
                Text1.TextAlignment = TextAlignment.Right;
                Text2.TextAlignment = TextAlignment.Right;

                // One TranslateTransform is shared by all the controls below, and animating its X
                // to FirstPos with zero duration moves all of them by 10 at once. Each repeated
                // BeginAnimation restarts the same animation on the same transform. btSwitch
                // shares it too, so the knob sits at 10, the mirrored on end, while position stays
                // 0.
                currentPosition = 0;

                TranslateTransform tran = new TranslateTransform(currentPosition, 0);

                txtNotice.RenderTransform = tran;

                DoubleAnimation anim = new DoubleAnimation(currentPosition, FirstPos, TimeSpan.FromSeconds(0));
                tran.BeginAnimation(TranslateTransform.XProperty, anim);  //使文本框重排
                //Arabic radio button
                RadioAC.RenderTransform = tran;
                tran.BeginAnimation(TranslateTransform.XProperty, anim);
                RadioACDC.RenderTransform = tran;
                tran.BeginAnimation(TranslateTransform.XProperty, anim);

                //Close button
                BtnExit.RenderTransform = tran;
                tran.BeginAnimation(TranslateTransform.XProperty, anim);
                //Min Button
                BtnMin.RenderTransform = tran;
                tran.BeginAnimation(TranslateTransform.XProperty, anim);

                Text2.RenderTransform = tran;
                tran.BeginAnimation(TranslateTransform.XProperty, anim);

                Text1.RenderTransform = tran;
                tran.BeginAnimation(TranslateTransform.XProperty, anim);

                //Bk button
                bk.RenderTransform = tran;
                tran.BeginAnimation(TranslateTransform.XProperty, anim);
                btSwitch.RenderTransform = tran;
                tran.BeginAnimation(TranslateTransform.XProperty, anim);

                lblBk.RenderTransform = tran;
                tran.BeginAnimation(TranslateTransform.XProperty, anim);

                lblSwitch.RenderTransform = tran;
                tran.BeginAnimation(TranslateTransform.XProperty, anim);

                //OK Button
                btnOK.RenderTransform = tran;
                tran.BeginAnimation(TranslateTransform.XProperty, anim);

                lblSwitch.RenderTransform = tran;
                tran.BeginAnimation(TranslateTransform.XProperty, anim);


                lblOK.RenderTransform = tran;
                tran.BeginAnimation(TranslateTransform.XProperty, anim);

                lblSwitch.RenderTransform = tran;
                tran.BeginAnimation(TranslateTransform.XProperty, anim);


                txbLogo.RenderTransform = tran;
                tran.BeginAnimation(TranslateTransform.XProperty, anim);
            }
            

            // Finds the management object, reads the device status and sets the switch and radios
            // to match. Every failure path shows a message and closes the window.
            try
            {
                
                bool bIsFindWmi = false;
                // Each result overwrites strManageObj, so with several instances the last one
                // wins.
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("root\\WMI", "select * from asusmanagement");
                foreach (ManagementObject instance in searcher.Get())
                {
                    bIsFindWmi = true;
                    // For a path of the form ns:Class.Key="v", this keeps Class.Key="v", the part
                    // after the first colon.
                    string str = instance.Path.ToString();
                    int i = str.IndexOf(":");
                    int len = str.Length;
                    strManageObj = str.Substring(i + 1, len - i - 1);
                }

                //init the status
                if (bIsFindWmi==true)
                {
                    // device_status asks the device for its current mode. ctrl_param is parsed
                    // through its text form.
                    ManagementObject mgmt = new ManagementObject("root\\WMI",strManageObj,null);
                    ManagementBaseObject InPar1 = mgmt.GetMethodParameters("device_status");
                    InPar1["device_id"]=393249;
                    ManagementBaseObject OutPar = mgmt.InvokeMethod("device_status",InPar1,null);
                    UInt32 uCtrlParam = Convert.ToUInt32(OutPar["ctrl_param"].ToString());

                    // Worked example: a ctrl_param of 0x00010003 gives uMode = 3 and uValid = 1, so
                    // the status counts as valid and the mode is AC+battery. Any other bits are
                    // ignored by the two masks.
                    uint uMode=uCtrlParam & 0xff;   //低字节 0 离线模式，1 AC，3 ACDC              
                    uint uValid = (uCtrlParam>>16) & 0x01 ;   //第16位 0 未知错误，1 正常判断UI

                    // After the mask, uValid can only be 0 or 1.
                    if (uValid == 0)
                    {
                        MessageBox.Show("Can't get WMI UsbCharge status","Usbcharge+");
                        Close();                        
                    }
                    else if (uValid == 1)
                    {
                        // For modes 1 and 3, the matching radio is checked, the images are set and
                        // the same mode is sent again. A valid status with any other mode leaves
                        // the radios unchanged.
                        if (uMode == 1)
                        {
                            RadioACSetChecked(true);
                            RadioACOrDcImg();
                            SetACWmi();
                        }
                        
                        else if (uMode == 3)
                        {
                            RadioACDCSetChecked(true);
                            RadioACOrDcImg();
                            SetACDCWmi();
                        }
                        
                        else if (uMode == 0)
                        {
                            // Off mode shows the switch as off and restores the radio saved by
                            // Button_Click in the INI file.
                            bIsOpen = false;
                            bIsFirstOff = true;
                            string str1 = ReadString("UsbChargeStatus", "S1", "");
                            // Only "1" restores AC. Any other number restores AC+battery. Text
                            // that is not a number throws, and the catch at the end of this method
                            // shows that error and closes the window.
                            int iSet = Convert.ToInt32(str1);
                            if (iSet == 1)
                            {
                                // RadioDisable jumps the knob to the far end instantly.
                                RadioDisable();

                                RadioACSetChecked(true);

                                RadioACOrDcImg();
                            }
                            else
                            {
                                RadioDisable();

                                RadioACDCSetChecked(true);

                                RadioACOrDcImg();
                            }

                        }
                    }
                    else
                    {
                        MessageBox.Show("Can't get WMI UsbCharge status", "Usbcharge+");
                        Close();
                    }
                }
                else
                {
                    MessageBox.Show("Can't get WMI BRIVERIAManagement object", "Usbcharge+");
                    Close();
                }
            }
            catch (ManagementException)
            {
                MessageBox.Show("Can't get WMI BRIVERIAManagement object", "Usbcharge+");
                Close();
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "Usbcharge+");
                Close();
            }
        }

        /// <summary>
        /// Sets the normal, non-hover images. When AC is checked, AC gets select_disable and ACDC
        /// gets unselect_disable; otherwise AC gets unselect_disable and ACDC gets unselect_normal.
        /// The URIs must be absolute, so strPath has to be set first, and an empty strPath makes
        /// the Uri constructor throw.
        /// </summary>
        private void RadioACOrDcImg()
        {
            String strSelectDisable = strPath + "img\\select_disable.png";
            String strUnselectDisable = strPath + "img\\unselect_disable.png";
            String strUnselectNormal = strPath + "img\\unselect_normal.png";
            if (RadioAC.IsChecked == true)
            {
                ImageBrush ib = new ImageBrush();
                ib.ImageSource = new BitmapImage(new Uri(strSelectDisable, UriKind.Absolute));
                RadioAC.Background = ib;

                ImageBrush ib1 = new ImageBrush();
                ib1.ImageSource = new BitmapImage(new Uri(strUnselectDisable, UriKind.Absolute));
                RadioACDC.Background = ib1;
            }
            else
            {
                ImageBrush ib = new ImageBrush();
                ib.ImageSource = new BitmapImage(new Uri(strUnselectDisable, UriKind.Absolute));
                RadioAC.Background = ib;
                ImageBrush ib1 = new ImageBrush();
                ib1.ImageSource = new BitmapImage(new Uri(strUnselectNormal, UriKind.Absolute));
                RadioACDC.Background = ib1;
            }
           
        }

        /// <summary>
        /// Sets the hover images: the checked radio gets select_over and the other gets
        /// unselect_over.
        /// </summary>
        private void RadioACOrDcOverImg()
        {
            String strSelectOver = strPath + "img\\select_over.png";
            String strUnselectOver = strPath + "img\\unselect_over.png";
            if (RadioAC.IsChecked == true)
            {
                ImageBrush ib = new ImageBrush();
                ib.ImageSource = new BitmapImage(new Uri(strSelectOver, UriKind.Absolute));
                RadioAC.Background = ib;
                ImageBrush ib1 = new ImageBrush();
                ib1.ImageSource = new BitmapImage(new Uri(strUnselectOver, UriKind.Absolute));
                RadioACDC.Background = ib1;
            }
            else
            {
                ImageBrush ib = new ImageBrush();
                ib.ImageSource = new BitmapImage(new Uri(strUnselectOver, UriKind.Absolute));
                RadioAC.Background = ib;
                ImageBrush ib1 = new ImageBrush();
                ib1.ImageSource = new BitmapImage(new Uri(strSelectOver, UriKind.Absolute));
                RadioACDC.Background = ib1;
            }

        }

        /// <summary>
        /// Sets bIsEnable false and jumps the knob, with zero duration, to the far end: Width, or
        /// Width + FirstPos when mirrored. It leaves position there so the next toggle or drag
        /// starts from the off end. It changes neither bIsOpen, IsOn nor the radios' IsEnabled.
        /// </summary>
        public void RadioDisable()
        {

            bIsEnable = false;

            currentPosition = 0;
            position = btSwitch.Width;

            if (iLocLan == 600)
            {
                position = position + FirstPos;
            }
            TranslateTransform tran = new TranslateTransform(currentPosition, 0);
            btSwitch.RenderTransform = tran;
            DoubleAnimation anim = new DoubleAnimation(currentPosition, position, TimeSpan.FromSeconds(0));
            tran.BeginAnimation(TranslateTransform.XProperty, anim);
        }

        /// <summary>
        /// Sets RadioACDC.IsChecked to the argument.
        /// </summary>
        public void RadioACDCSetChecked(bool bIsChecked)
        {
            if (bIsChecked)
            {
                RadioACDC.IsChecked = true;
            }
            else
            {
                RadioACDC.IsChecked = false;
            }
        }

        /// <summary>
        /// Sets RadioAC.IsChecked to the argument.
        /// </summary>
        public void RadioACSetChecked(bool bIsChecked)
        {
            if (bIsChecked)
            {
                RadioAC.IsChecked = true;
            }
            else
            {
                RadioAC.IsChecked = false;
            }

        }

        private void txt_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        /// <summary>
        /// Switching on enables both radios and resends the checked mode. With neither radio
        /// checked, no WMI call is made.
        /// </summary>
        private void ChangeTo_BtnOn()
        {
            bIsEnable = true;
            RadioAC.IsEnabled = true;
            RadioACDC.IsEnabled = true;
            if (RadioAC.IsChecked == true)
            {
                SetACWmi();
            }
            else if (RadioACDC.IsChecked == true)
            {
                SetACDCWmi();
            }
        }

        /// <summary>
        /// Switching off resets the radio images and sends off. The radios stay enabled; instead,
        /// the MouseEnter handlers block presses on them while bIsEnable is false.
        /// </summary>
        private void ChangeTo_BtnOff()
        {
            bIsEnable = false;
            RadioACOrDcImg();
            SetOffWmi();
        }

        private void BtnMin_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// Clicking a radio applies its mode at once through WMI.
        /// </summary>
        private void RadioAC_Click(object sender, RoutedEventArgs e)
        {
            SetACWmi();
        }
        private void RadioACDC_Click(object sender, RoutedEventArgs e)
        {
            SetACDCWmi();
        }

        /// <summary>
        /// Shows the hover images. While the switch is off, left presses are swallowed by setting
        /// bIsClickOk false and subscribing the window-level preview handler.
        /// </summary>
        private void RadioAC_MouseEnter(object sender, MouseEventArgs e)
        {
            RadioACOrDcOverImg();

            if (!bIsEnable)
            {
                bIsClickOk = false;
                // Leaving a radio removes this subscription again, so at most one is held.
                this.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(Window1_PreviewMouseLeftButtonDown);
            }
        }
        /// <summary>
        /// As a tunnelling handler on the window, setting Handled stops the press before it reaches
        /// the control under the pointer.
        /// </summary>
        private void Window1_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (bIsClickOk == false)
            {
                e.Handled = true;
            }
            else
            {
                e.Handled = false;
            }
        }

        private void LostCapture(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Removing with a new delegate works because delegates with the same target and method
        /// compare equal.
        /// </summary>
        private void RadioAC_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving a radio lets clicks through again everywhere in the window and removes the
            // handler that entering added.
            bIsClickOk = true;
            this.PreviewMouseLeftButtonDown -= new MouseButtonEventHandler(Window1_PreviewMouseLeftButtonDown);

        }

        private void RadioACDC_MouseEnter(object sender, MouseEventArgs e)
        {
            RadioACOrDcOverImg();
            if (!bIsEnable)
            {
                bIsClickOk = false;
                this.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(Window1_PreviewMouseLeftButtonDown);
            }
        }
        /// <summary>
        /// Restores the normal images, then lets clicks through again and removes the blocking
        /// handler.
        /// </summary>
        private void RadioACDC_MouseLeave(object sender, MouseEventArgs e)
        {
            RadioACOrDcImg();
            bIsClickOk = true;
            this.PreviewMouseLeftButtonDown -= new MouseButtonEventHandler(Window1_PreviewMouseLeftButtonDown);
        }

        private void Image_ImageFailed(object sender, ExceptionRoutedEventArgs e)
        {

        }

        private void btSwitch_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// bk toggles the charging state using bIsOpen, not the knob position. Both ways animate
        /// from where the knob rests; when off, that is always the far end.
        /// </summary>
        private void bk_Click(object sender, RoutedEventArgs e)
        {
            // The animation starts from the knob's resting offset.
            currentPosition = position;
            if (bIsOpen)
            {
                bIsEnable = false;
                // Turning off targets the far end, plus FirstPos when mirrored: Width 30 gives 30,
                // or 40 mirrored.
                position = btSwitch.Width;

                if (iLocLan == 600)
                {
                    position = position + FirstPos;
                }

                TranslateTransform tran = new TranslateTransform(currentPosition, 0);
                btSwitch.RenderTransform = tran;
                DoubleAnimation anim = new DoubleAnimation(currentPosition, position, TimeSpan.FromSeconds(Math.Abs(currentPosition - position) / 1000.0));
                tran.BeginAnimation(TranslateTransform.XProperty, anim);
                bIsOpen = false;
                // ChangeTo_BtnOff sends off mode to the device.
                ChangeTo_BtnOff();
            }
            else
            {
                bIsEnable = true;
                // Turning on targets the start end: 0, or 10 mirrored.
                position = 0;
                if (iLocLan == 600)
                {
                    position = position + FirstPos;
                }

                TranslateTransform tran = new TranslateTransform(currentPosition, 0);
                btSwitch.RenderTransform = tran;
                DoubleAnimation anim = new DoubleAnimation(currentPosition, position, TimeSpan.FromSeconds(Math.Abs(currentPosition - position) / 1000.0));
                tran.BeginAnimation(TranslateTransform.XProperty, anim);
               

                bIsOpen = true;
                // ChangeTo_BtnOn re-enables the radios and resends the checked mode.
                ChangeTo_BtnOn();
            }
           
        }

        private void txtNotice_MouseMove(object sender, MouseEventArgs e)
        {

        }

        private void txtNotice_MouseEnter(object sender, MouseEventArgs e)
        {

        }
    }
}
