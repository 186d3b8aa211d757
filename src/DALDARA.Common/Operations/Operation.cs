/*
 * Builds status messages (start, failure, success, cancel) for a named operation, appending the
 * gender ending from OperationGender so the verb agrees with the name. Instances come only from
 * the Male, Female and Other factories.
 */
using System;

namespace DALDARA.Common.Operations
{
    public class Operation
    {
        #region Constructors

        private Operation(OperationGender gender, string name)
        {
            // A null, empty or whitespace name throws, so every message has a non-blank name.
            if (string.IsNullOrWhiteSpace(name))
                throw new ArgumentNullException("name");

            Gender = gender;
            Name = name;
        }

        public static Operation Male(string name)
        {
            return new Operation(OperationGender.Male, name);
        }

        public static Operation Female(string name)
        {
            return new Operation(OperationGender.Female, name);
        }

        public static Operation Other(string name)
        {
            return new Operation(OperationGender.Other, name);
        }

        #endregion
        
        #region Properties
        
        public OperationGender Gender { get; protected set; }
        public string Name { get; protected set; }
        public string OnStartText { get { return Name + "..."; } }
        public string OnFailText { get { return "ОШИБКА: " + Name + " не выполнен" + Gender.Ending(); } }
        /// <summary>
        /// A Female operation gets ending "а", giving "выполнена"; a Male one gets no ending.
        /// </summary>
        public string OnSuccessText { get { return Name + " выполнен" + Gender.Ending(); } }
        public string OnCancelText { get { return Name + " отменен" + Gender.Ending(); } }

        #endregion
    }
}
