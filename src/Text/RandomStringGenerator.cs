using System;

namespace TorveTia.ValraDex.Text
{
    /// <summary>
    /// This is used for creating Random Alphanumeric passwords.
    /// </summary>
    public class RandomStringGenerator
    {
        #region "Variables"

        /// <summary>
        /// Cryptographic source of the random numbers, as passwords must not be predictable.
        /// </summary>
        private readonly System.Security.Cryptography.RandomNumberGenerator random = System.Security.Cryptography.RandomNumberGenerator.Create();
        /// <summary>
        /// The KeyLetters is how the random letters will be generated.
        /// It is also possible to make it Capital Sensitive, this way
        /// it is possible to have two different Letters Keys which differ
        /// by case.
        /// </summary>
        protected internal string KeyLetters { private get; set; }
        /// <summary>
        /// The KeyNumbers is how the random letters will be generated.
        /// It is also possible to make it Capital Sensitive, this way
        /// it is possible to have two different Numbers Keys which differ
        /// by case. This methods doesn't require the usage of numbers, if you
        /// want not to use them, just pass "" in the password generator as one
        /// of its parameters.
        /// </summary>
        protected internal string KeyNumbers { private get; set; }
        /// <summary>
        /// Length of the generated string.
        /// </summary>
        protected int Length { private get; set; }
        /// <summary>
        /// The Capitalized Mode. If Capital Mode is set to positive, all
        /// the letters of the Key will be used in uppercase. If the mode
        /// is set to negative, all the letters of the Key will be used in
        /// downcase. If the mode is set to zero, the final password will
        /// contain a random number of upper and lowercase letters.
        /// </summary>
        protected internal int CapitalizedMode { private get; set; }
        /// <summary>
        /// The Alphanumeric mode. If Alphanumeric is set to positive, the
        /// final password will be Alphabetic (that only cointains letters).
        /// If the mode is set to negative, the final password will be
        /// Numerical (that only contains numbers). If the mode is set to zero,
        /// the final password will be Alphanumeric.
        /// </summary>
        protected internal int AlphanumericMode { private get; set; }
        /// <summary>
        /// Holds Keyletters as Array of Chars.
        /// </summary>
        private char[] Letters;
        /// <summary>
        /// Holds KeyNumbers as Array of Chars.
        /// </summary>
        private char[] Numbers;
        #endregion

        #region "Constructor"

        /// <summary>
        /// Constructor using a specific length of the generated string.
        /// By default the letters are uppercase and the string is Alphanumeric.
        /// </summary>
        /// <param name="length">Length of the generated String.</param>
        public RandomStringGenerator(int length)
        {
            // Default settings: uppercase letters (CapitalizedMode 1) mixed with digits
            // (AlphanumericMode 0).
            KeyLetters = "abcdefghijklmnopqrstuvwxyz";
            KeyNumbers = "0123456789";

            this.Length = length;

            CapitalizedMode = 1;
            AlphanumericMode = 0;
        }

        /// <summary>
        /// Constructor using a specific length of the generated string,
        /// a specific CapitalizedMode and AlphanumericMode.
        /// </summary>
        /// <param name="length">Length of the generated String.</param>
        /// <param name="capitalizedMode">The Capitalized Mode. If Capital Mode
        /// is set to positive, all the letters of the Key will be used in
        /// uppercase. If the mode is set to negative, all the letters of the
        /// Key will be used in downcase. If the mode is set to zero, the final
        /// password will contain a random number of upper and lowercase
        /// letters.</param>
        /// <param name="alphanumericMode">The Alphanumeric mode. If
        /// Alphanumeric is set to positive, the final password will be
        /// Alphabetic (that only cointains letters). If the Mode is
        /// set to negative, the final password will be Numerical (that
        /// only cointains numbers. If the mode is set to zero, the final
        /// password will be Alphanumeric.</param>
        public RandomStringGenerator(int length, int capitalizedMode, int alphanumericMode)
        {
            KeyLetters = "abcdefghijklmnopqrstuvwxyz";
            KeyNumbers = "0123456789";

            this.Length = length;
            this.CapitalizedMode = capitalizedMode;
            this.AlphanumericMode = alphanumericMode;
        }

        /// <summary>
        /// Constructor using a specific length of the generated string.
        /// CapitalMode and Alphanumeric are set downto a specifc value.
        /// </summary>
        /// <param name="length">Length of the generated String.</param>
        /// <param name="keyLetters">KeyLetters is how the random letters
        /// will be generated. The more variety, the better. It is also
        /// possible to make it Capital Sensitive, this way it is possible
        /// to have two different Letters Keys which differ by case.</param>
        /// <param name="keyNumbers">KeyNumbers is how the random letters
        /// will be generated. The more variety, the better. It is also
        /// possible to make it Capital Sensitive, this way it is possible
        /// to have two different Numbers Keys which differ by case.
        /// This methods doesn't require the usage of numbers, if you want
        /// not to use them, just pass empty quote pair ("") in the
        /// password generator as one of its parameters.</param>
        /// <param name="capitalizedMode">The Capitalized Mode. If Capital Mode
        /// is set to positive, all the letters of the Key will be used
        /// in uppercase. If the mode is set to negative, all the letters of
        /// the Key will be used in downcase. If the mode is set to zero,
        /// the final password will contain a random number of upper and
        /// lowercase letters.</param>
        /// <param name="alphanumericMode">The Alphanumeric mode. If Alphanumeric
        /// is set to positive, the final password will be Alphabetic (that
        /// only cointains letters). If the Mode is set to negative, the
        /// final password will be Numerical (that only cointains numbers.
        /// If the mode is set to zero, the final password will be Alphanumeric.
        /// </param>
        public RandomStringGenerator(int length, string keyLetters, string keyNumbers,
            int capitalizedMode, int alphanumericMode)
        {
            // Nothing is checked here; a null key only fails when Generate calls ToCharArray.
            this.KeyLetters = keyLetters;
            this.KeyNumbers = keyNumbers;

            this.Length = length;
            this.CapitalizedMode = capitalizedMode;
            this.AlphanumericMode = alphanumericMode;
        }
        #endregion

        #region "Methods"
        /// <summary>
        ///  This Method Generates the Random String.
        /// </summary>
        /// <returns>The result of the Generation.</returns>
        public string Generate()
        {
            System.Text.StringBuilder randomStr = new System.Text.StringBuilder();
            int rownum;
            // The key strings are copied to arrays on every call, so a change to KeyLetters or
            // KeyNumbers after construction applies to the next Generate.
            Letters = KeyLetters.ToCharArray();
            Numbers = KeyNumbers.ToCharArray();

            // Produces exactly Length characters; a Length of zero or less yields an empty string.
            for (int index = 1; index < Length + 1; index++)
            {
                // This random value decides digit or letter; the element taken and, in mixed case
                // mode, the case each get a value of their own.
                double randomVal = NextDouble();

                rownum = -1; //Row number is required to generate Random Character from the Array
                int selector;
                // Only exactly -1 and 1 force a numeric or alphabetic result; any other value,
                // such as 2 or -3, falls to the mixed branch.
                switch (AlphanumericMode)
                {
                    case -1:
                        {
                            selector = 1;
                            break;
                        }
                    case 1:
                        {
                            selector = 2;
                            break;
                        }
                    default:
                        {
                            // Truncation gives 0 to 110; odd picks a digit, even a letter. For
                            // example randomVal 0.5 gives 55, so a digit is appended.
                            selector = (int)(randomVal * 111);
                            break;
                        }
                } //Switch end

                // An odd selector takes a digit, unless the number key is empty. The index is the
                // length times a new random value, truncated, so every digit is equally likely:
                // with ten digits and 0.45, 10 * 0.45 = 4.5 gives index 4.
                if (selector % 2 != 0 && Numbers.Length > 0)
                {
                    // Generating RandomNumber
                    while (rownum < 0)
                        rownum = (int)(Numbers.Length * NextDouble());
                    randomStr.Append(Numbers[rownum]);
                    continue;
                }

                // Generating the letter to use
                while (rownum < 0) //Keeping the Rownum positive number
                    rownum = (int)(Letters.Length * NextDouble());
                // Letters are chosen the same way: 26 letters and 0.5 give 26 * 0.5 = 13, so
                // index 13.
                string tempLetter = Letters[rownum].ToString();
                // As with AlphanumericMode, only exactly -1 and 1 force lower or upper case; other
                // values mix.
                switch (CapitalizedMode)
                {
                    case -1:
                        {
                            tempLetter = tempLetter.ToLower();
                            break;
                        }
                    case 1:
                        {
                            tempLetter = tempLetter.ToUpper();
                            break;
                        }
                    default:
                        {
                            // Half of the letters, by a random value of their own, are
                            // uppercased; the others keep the case they have in KeyLetters.
                            if (NextDouble() < 0.5)
                            {
                                tempLetter = Letters[rownum].ToString();
                                tempLetter = tempLetter.ToUpper();
                            }
                            break;
                        }
                }
                randomStr.Append(tempLetter);
            }
            return randomStr.ToString();
        }

        /// <summary>
        /// A random value from 0 up to, but not including, 1, made of 53 random bits.
        /// </summary>
        private double NextDouble()
        {
            byte[] bytes = new byte[8];
            random.GetBytes(bytes);
            return (BitConverter.ToUInt64(bytes, 0) >> 11) / (double)(1UL << 53);
        }
        #endregion
    }
}
