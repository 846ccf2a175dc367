/*
 * Maps one string to another; ClassificationCache compares its result with stored entries.
 */
namespace Elvitra.Search
{
    public delegate string ResolverCallback(string text);
}
