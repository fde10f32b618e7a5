/*
 * Names the three kinds of diff segment: removed, added and unchanged text.
 */
namespace Desktop.Logging
{
    public enum Operation { DELETE, INSERT, EQUAL }
}
