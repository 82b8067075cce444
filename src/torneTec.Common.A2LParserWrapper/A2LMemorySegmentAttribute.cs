/*
 * Defines the memory-segment attribute as Intern, which is 0, or Extern, which is 1.
 */
namespace torneTec.Common.A2LParserWrapper.Model
{
    public enum A2LMemorySegmentAttribute
    {
        Intern = 0,
        Extern = 1,
    }
}
