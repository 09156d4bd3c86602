/*
 * Declares the Informations class in the global namespace; it has no members.
 */
using Valnotix.Framework.Helper;

namespace Valnotix.Business.Global
{
    public class Informations
    {

    }
}
