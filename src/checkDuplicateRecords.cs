namespace PrilaLio
{
    class checkDuplicateRecords
    {
        /// <summary>
        /// True when the query finds a row in the program's database.
        /// </summary>
        public bool checkDuplicateGlucRec(string query)
        {
            return myClassFun.myOther.my_DB.checkDuplicate(query);
        }
    }
}
