using System;

namespace MSVoiceCommands
{
    /// <summary>
    /// A voice command entry; it sorts by Category and then Command and is equal only when all five
    /// strings match.
    /// </summary>
    class BsVoiceCommand : IEquatable<BsVoiceCommand>,IComparable<BsVoiceCommand>
    {
        #region Constructors...
        /// <summary>
        /// Class default constructor
        /// </summary>
        public BsVoiceCommand()
        {

        }
        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="application">string</param>
        /// <param name="category">string</param>
        /// <param name="command">string</param>
        /// <param name="response">string</param>
        /// <param name="keyIn">string</param>
        public BsVoiceCommand(string application,string category, string command, string response,string keyIn)
        {
            Application = application;
            Category = category;
            Command = command;
            Response= response;
            KeyIn = keyIn;
        }
        #endregion
        #region Properties...
        /// <summary>
        /// Gets and sets the Application property
        /// </summary>
        public string Application { get; set; }
        /// <summary>
        /// Gets and sets the Category property
        /// </summary>
        public string Category { get; set; }
        /// <summary>
        /// Gets and sets the Command property
        /// </summary>
        public string Command { get; set; }
        /// <summary>
        /// Gets and sets the Response property
        /// </summary>
        public string Response { get; set; }
        /// <summary>
        /// Gets and sets the KeyIn property
        /// </summary>
        public string KeyIn { get; set; }
        #endregion
        #region public methods from interface IEquatable<BsVoiceCommand>...
        /// <summary>
        /// Explicit interface implementation, so only calls through IEquatable use it;
        /// object.Equals stays reference equality, and a null other throws.
        /// </summary>
        bool IEquatable<BsVoiceCommand>.Equals(BsVoiceCommand other)
        {
            if (Application == other.Application &&
                Category == other.Category &&
                Command == other.Command &&
                Response == other.Response &&
                KeyIn == other.KeyIn)
                return true;
            else
                return false;
        }
        #endregion

        #region Public methods..
        /// <summary>
        /// Compare two objects implementation of IComparable
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public int CompareTo(BsVoiceCommand other)
        {
            int returnVal = 0;
            try
            {
                // string.Compare sorts a null Category or Command before any string.
                returnVal = string.Compare(Category, other.Category);

                if (returnVal == 0)
                {
                    returnVal = string.Compare(Command, other.Command);
                }
            }
            catch (System.Exception ex)
            { System.Diagnostics.Trace.WriteLine(ex.Message); }

            return returnVal;
        }
        #endregion
    }
}
