/*
 * Lists four processor architecture targets, including intermediate-language (msil) builds.
 */
namespace Valnotix.Business
{
    public enum ArchitectureTypes
    {
        x86,
        x64,
        ia64,
        msil
    }
}
