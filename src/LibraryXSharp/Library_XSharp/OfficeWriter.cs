/*
 * Abstract base for writers; subclasses supply Start, FillGeneratedInfo and Show and may set
 * lGeneratedInfoFilled.
 */
namespace Library_XSharp
{
public abstract class OfficeWriter
    {
        protected bool lGeneratedInfoFilled = false;
        


        public abstract void FillGeneratedInfo(string cName, string cConstructorName);

        public abstract void Show();

        public abstract bool Start();
    }
}
