/*
 * Static class that declares no members.
 */
namespace Veldevik.Common
{
    internal static class Consts
    {
    }
}
