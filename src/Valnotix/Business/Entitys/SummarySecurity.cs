/*
 * Plain data holder for two strings, Hash and Encpend, without logic.
 */
namespace Valnotix.Business.Entitys
{
    public class SummarySecurity
    {
        public string Hash { get; set; }

        public string Encpend { get; set; }
    }
}
