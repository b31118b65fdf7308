/*
 * Drives the login page: it fills the language and server pickers, lets the borderless window be
 * dragged, minimized and closed, and talks to the login server over TCP for both login and
 * registration. Both buttons follow the same path: check the name, build a request with
 * ProtocolWriter, send it, read a one-byte length and that many bytes back, then hand them to
 * DecodeLoginServerMsg. A successful login reply carries a game server address and a session,
 * which become the command line used to start the game client with the chosen language code.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Diagnostics;

using System.Net;
using System.Net.Sockets;

namespace WpfTesting
{
    /// <summary>
    /// Interaktionslogik für Login.xaml
    /// </summary>
    public partial class Login : Page
    {
        #region LoginServer
        /// <summary>
        /// Host of the login server that both RegisterButton and the Play handler connect to on
        /// port 27053.
        /// </summary>
        string ipLoginServer = "203.0.113.10";
        #endregion

        #region funcs
        /// <summary>
        /// Supplied by the constructor: the window is used for dragging and closing, and the frame
        /// and register page for navigation.
        /// </summary>
        Window window;
        Frame contentFrame;
        Register register;

        public Login(Window window, Frame contentFrame, Register register)
        {
            this.window = window;
            this.contentFrame = contentFrame;
            this.register = register;

            // Must run before the combo boxes are touched, since it creates LangComboBox and
            // ServerBox from the XAML.
            InitializeComponent();

            // Items are KeyValuePair entries: the list shows Value while SelectedValue yields Key,
            // so the entry shown as Deutsch has the value "de".
            LangComboBox.SelectedValuePath = "Key";
            LangComboBox.DisplayMemberPath = "Value";

            LangComboBox.Items.Add(new KeyValuePair<string, string>("en", "English"));
            LangComboBox.Items.Add(new KeyValuePair<string, string>("de", "Deutsch"));
            LangComboBox.Items.Add(new KeyValuePair<string, string>("it", "Italiano"));
            LangComboBox.Items.Add(new KeyValuePair<string, string>("es", "Español"));
            LangComboBox.Items.Add(new KeyValuePair<string, string>("tr", "Türkçe"));
            LangComboBox.Items.Add(new KeyValuePair<string, string>("pl", "Polski"));
            LangComboBox.Items.Add(new KeyValuePair<string, string>("ru", "Русский"));
            LangComboBox.Items.Add(new KeyValuePair<string, string>("nl", "Nederlands"));
            LangComboBox.Items.Add(new KeyValuePair<string, string>("el", "Ελληνικά"));
            LangComboBox.Items.Add(new KeyValuePair<string, string>("bg", "България"));
            LangComboBox.Items.Add(new KeyValuePair<string, string>("hu", "Magyar"));
            LangComboBox.Items.Add(new KeyValuePair<string, string>("cs", "Čeština"));
            LangComboBox.Items.Add(new KeyValuePair<string, string>("sv", "Svenska"));
            LangComboBox.Items.Add(new KeyValuePair<string, string>("fr", "Français"));
            LangComboBox.Items.Add(new KeyValuePair<string, string>("pt", "Português"));
            LangComboBox.Items.Add(new KeyValuePair<string, string>("sk", "Slovenčina"));
            LangComboBox.Items.Add(new KeyValuePair<string, string>("ro", "Română"));
            
            // Preselects English so GetCurrentLangKey has a selected pair to unbox from the start.
            LangComboBox.SelectedItem = LangComboBox.Items[0];

            ServerBox.SelectedValuePath = "Key";
            ServerBox.DisplayMemberPath = "Value";
            
            ServerBox.Items.Add(new KeyValuePair<string, string>("main", "Main"));
            ServerBox.Items.Add(new KeyValuePair<string, string>("test", "Test"));

            // Main is the default, so its key "main" is what a login request sends as the server
            // field unless the user changes it.
            ServerBox.SelectedItem = ServerBox.Items[0];
        }

        private string GetCurrentLangKey()
        {
            // Unboxes the selected pair and returns its code, for example "en", which becomes the
            // client's +language argument.
            return ((KeyValuePair<string, string>)(LangComboBox.SelectedItem)).Key;
        }
        #endregion

        private void Register()
        {
            // Reuses the same Register page instance that was handed to the constructor, rather
            // than creating a new one.
            contentFrame.Navigate(register);
        }

        private void Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            //When holding left click so you can move the window around
            if (e.ChangedButton == MouseButton.Left)
                try
                {
                    // DragMove throws when the left button is no longer pressed, so the exception
                    // is swallowed to keep a quick click from ending the handler with an error.
                    window.DragMove();
                }
                catch (Exception)
                {

                }
        }

        private void buttonMin_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Acts on the application's main window, not on the stored window field.
            Application.Current.MainWindow.WindowState = WindowState.Minimized;
        }

        private void buttonClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            window.Close();
        }

        private void textBoxName_GotFocus(object sender, RoutedEventArgs e)
        {
            // Clears the placeholder only on an exact match, so text the user typed stays when the
            // box regains focus.
            if (textBoxName.Text.Equals("Enter here.."))
            {
                textBoxName.Text = "";
            }
        }

        private void buttonRegister_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RegisterButton();
        }

        /// <summary>
        /// Login layout after the header byte: request type, then name, password and server key as
        /// length-prefixed UTF-8 strings. For "ab", "pw" and "main" that is 1 + 4 + 4 + 6 = 15
        /// bytes, the count GetBuffer stores in the header.
        /// </summary>
        private byte[] GetSendBuffer(RequestMsgType requestMsgType, string userName, string password, string serverIndex)
        {
            ProtocolWriter pw = new ProtocolWriter();
            pw.Write((Byte)requestMsgType); //requestMsgType = 1 login, = 2 register
            pw.Write(userName); // userName
            pw.Write(password); // password
            pw.Write(serverIndex);

            return pw.GetBuffer();
        }
        
        /// <summary>
        /// Same layout as the login overload minus the server key; used for registration.
        /// </summary>
        private byte[] GetSendBuffer(RequestMsgType requestMsgType, string userName, string password)
        {
            ProtocolWriter pw = new ProtocolWriter();
            pw.Write((Byte)requestMsgType); //requestMsgType = 1 login, = 2 register
            pw.Write(userName); // userName
            pw.Write(password); // password

            return pw.GetBuffer();
        }

        private void DecodeLoginServerMsg(byte[] buffer)
        {
            ProtocolReader pr = new ProtocolReader(buffer);

            // The first byte of the payload is the response code; the length byte in front of it
            // was already consumed by the caller.
            int responseType = pr.ReadByte();
            LoginServerResponseType lrt = (LoginServerResponseType)(byte)responseType;

            // responseType = 0 user login correct, 1 name-pw cypher error, 2 cannot find name-pw combination, 3 user already exists, 4 user succ. created, 5 user banned, 6 rate limit, 7 admin banned, 8 overall error, 9 missing permissions, 10 account creation disabled
            switch (lrt)
            {
                case LoginServerResponseType.UserLoginCorrect: // login successful
                    {
                        // Only a successful login carries data: the game server address, then the
                        // session string, read in that order.
                        string ip = pr.ReadString();
                        string session = pr.ReadString();

                        // Starts the game client from here, still inside the button handler's try
                        // block, so errors while building the arguments surface in that handler's
                        // message box.
                        CallClient(session, ip, GetCurrentLangKey());
                    }
                    break;
                case LoginServerResponseType.CannotFindNamePwCombination: // Cannot find Name-Password combination
                    {
                        MessageBox.Show("Cannot find Name-Password combination");
                    }
                    break;
                case LoginServerResponseType.UserAlreadyExists: // User-Name already exists
                    {
                        MessageBox.Show("User-Name already exists");
                    }
                    break;
                case LoginServerResponseType.UserSuccessfullyCreated: // User successfully created
                    {
                        MessageBox.Show("User successfully created");
                    }
                    break;
                case LoginServerResponseType.UserBanned: // User is banned
                    {
                        MessageBox.Show("User is banned");
                    }
                    break;
                case LoginServerResponseType.RateLimit: // Rate limited
                    {
                        MessageBox.Show("Rate limit");
                    }
                    break;
                case LoginServerResponseType.MissingPermissionsToJoin: // missing permissions to join
                    {
                        MessageBox.Show("Cannot join server, missing permissions");
                    }
                    break;
                case LoginServerResponseType.OverallError: // unknown error
                    {
                        MessageBox.Show("Undefined error");
                    }
                    break;
                case LoginServerResponseType.AccountCreationDisabled: // account creation disabled
                    {
                        MessageBox.Show("Account creation disabled");
                    }
                    break;
                case LoginServerResponseType.CypherError: // cypher error in name or pw
                    {
                        MessageBox.Show("Cypher error in name or pw");
                    }
                    break;
                // Any code without a case above is shown with its raw number.
                default:
                    {
                        MessageBox.Show("unknown message "+responseType);
                    }
                    break;
            }
        }

        private string GetClientArgs(string session, string ip, string lang)
        {
            Dictionary<string, object> dicArgs = new Dictionary<string, object>();
            // Parse throws on a malformed address; this runs outside CallClient's try, so the
            // error reaches the button handler's catch. Parsing and printing again normalizes the
            // text passed as +gameServer.
            IPAddress ipaddress = IPAddress.Parse(ip);

            // Fixed values: only the session, game server and language change from one login to
            // the next.
            string projectId = "547";
            string userId = "1";
            string sessionId = "1"; // dont work if its empty, so simple one number to make it work
            string trackingId = "1";
            string gameServer = ipaddress.ToString();
            string cdn = ".\\client\\live\\bsgo.exe";
            string version = "3b27980a3b7dd77e597872106ca98000";
            string language = lang;

            dicArgs.Add("+projectID", projectId);
            dicArgs.Add("+userID", userId);
            dicArgs.Add("+sessionID", sessionId);
            dicArgs.Add("+trackingID", trackingId);
            dicArgs.Add("+gameServer", gameServer);
            dicArgs.Add("+cdn", cdn);
            dicArgs.Add("+language", language);
            dicArgs.Add("+session", session);
            dicArgs.Add("+version", version);

            string args = string.Empty;
            // Joins each key and value with spaces and leaves a trailing space, giving "+projectID
            // 547 +userID 1 +sessionID 1 ..." followed by the rest in the order added.
            foreach (KeyValuePair<string, object> item in dicArgs)
            {
                args += (item.Key + " " + item.Value + " ");
            }
            return args;
        }

        private void CallClient(string session, string ip, string lang)
        {
            string args = GetClientArgs(session, ip, lang);
            
            // Same relative path that is passed to the client as +cdn.
            string file = ".\\client\\live\\bsgo.exe";
            try
            {
                ProcessStartInfo p = new ProcessStartInfo(file);
                p.Arguments = args;
                Process P = new Process();
                P.StartInfo = p;
                P.Start();
            }
            catch (Exception ee)
            {
                // Any launch failure, such as a missing executable, is reported here instead of
                // being thrown.
                MessageBox.Show(ee.Message);
            }
        }
        
        private bool CheckName(string name)
        {
            // Names longer than 20 characters fail; an empty name passes, because the loop below
            // never runs.
            if (name.Length > 20)
                return false;
            
            var arr = name.ToCharArray();

            foreach (var item in arr)
            {
                if (CheckChar(item) == false)
                {
                    return false;
                }
            }

            return true;
        }

        private bool CheckChar(char c)
        {
            bool num = Char.IsDigit(c);
            bool letter = Char.IsLetter(c);

            // Uses Unicode categories, so letters such as é or Ж pass, while spaces, underscores
            // and punctuation fail.
            return (num || letter); // must be a letter or number
        }

        private string GetCurrentServerKey()
        {
            // Key of the chosen server entry, "main" or "test", sent as the last field of a login
            // request.
            return ((KeyValuePair<string, string>)(ServerBox.SelectedItem)).Key;
        }

        private string hiDecompiler = "I have no domain :pepecry";

        /// <summary>
        /// Register flow: the same connect, send and receive sequence as the Play handler, but with
        /// a register request and no server key.
        /// </summary>
        private void RegisterButton()
        {
            try
            {
                TcpClient client = new TcpClient();

                //Connect
                try
                {
                    // Blocks the UI thread for at most 5 seconds; a timeout returns false, while a
                    // refused connection makes Wait throw, and both show the same message.
                    if (!client.ConnectAsync(ipLoginServer, 27053).Wait(5000))
                    {
                        MessageBox.Show("Could not connect to the server, check Discord or your internet connection!");
                        return;
                    }
                }
                catch (Exception)
                {
                    MessageBox.Show("Could not connect to the server, check Discord or your internet connection!");
                    return;
                }

                // The stream is taken before the name check, so an invalid name is rejected only
                // after the connection is already open.
                NetworkStream stream = client.GetStream();

                string name = textBoxName.Text;
                string password = passwordBox.Password;

                if (CheckName(name) == false)
                {
                    MessageBox.Show("Name not valid");
                    // no sending here
                    return;
                }

                // send
                byte[] buffer = GetSendBuffer(RequestMsgType.Register, name, password);
                stream.Write(buffer);

                // receive
                int lengthToReceive = stream.ReadByte();
                // ReadByte returns -1 when the server closes the connection without replying; the
                // method then returns without a message.
                if (lengthToReceive == -1)
                {
                    stream.Close();
                    client.Close();
                    return;
                }

                // The first byte of the reply gives the payload size, 0 to 255; ReadExactly throws
                // if the connection ends before that many bytes arrive, which lands in the outer
                // catch.
                byte[] buffer2 = new byte[lengthToReceive];
                stream.ReadExactly(buffer2);
                DecodeLoginServerMsg(buffer2);
                
                stream.Close();
                client.Close();
            }
            catch (Exception excep)
            {
                MessageBox.Show(excep.Message);
            }
        }

        /// <summary>
        /// Login flow: the same sequence as RegisterButton, with the selected server key added to
        /// the request.
        /// </summary>
        private void buttonPlay_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                TcpClient client = new TcpClient();

                //Connect
                try
                {
                    if (!client.ConnectAsync(ipLoginServer, 27053).Wait(5000))
                    {
                        MessageBox.Show("Could not connect to the server, check Discord or your internet connection!");
                        return;
                    }
                }
                catch (Exception)
                {
                    MessageBox.Show("Could not connect to the server, check Discord or your internet connection!");
                    return;
                }

                NetworkStream stream = client.GetStream();

                string name = textBoxName.Text;
                string password = passwordBox.Password;
                // Read before sending so the key goes into the request as its fourth field.
                string serverIndex = GetCurrentServerKey();

                if (CheckName(name) == false)
                {
                    MessageBox.Show("Name not valid");
                    // no sending here
                    return;
                }

                // send
                byte[] buffer = GetSendBuffer(RequestMsgType.Login, name, password, serverIndex);
                stream.Write(buffer);

                // receive
                int lengthToReceive = stream.ReadByte();
                if (lengthToReceive == -1)
                {
                    stream.Close();
                    client.Close();
                    return;
                }
                byte[] buffer2 = new byte[lengthToReceive];
                stream.ReadExactly(buffer2);
                // A successful reply starts the game client from inside DecodeLoginServerMsg
                // before the connection is closed below.
                DecodeLoginServerMsg(buffer2);

                stream.Close();
                client.Close();
            }
            catch (Exception excep)
            {
                // Reports any failure while sending, reading or decoding, including errors raised
                // while building the client's arguments.
                MessageBox.Show(excep.Message);
            }
        }
    }
}
