namespace PrilaLio
{
    /// <summary>
    /// Held by the forms and parsers that talk to the database; the database itself is reached
    /// through myClassFun.myOther.my_DB.
    /// </summary>
    class dbConnectivity
    {
    }
}
