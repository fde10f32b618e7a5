/*
 * Word export contract: a plain call, and one taking a writer and a header style.
 */
using Library;
public interface IExport2Word
{
    bool Export2Word();
    bool DoExport2Word(WordListWriter oWriter, int nHeaderStyle);
}
