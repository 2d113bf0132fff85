namespace FenviNia
{
    enum Result
    {
        Success=0
    }



}//fin namespace
