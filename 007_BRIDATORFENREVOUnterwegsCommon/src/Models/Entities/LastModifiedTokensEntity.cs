using BRIDATOR.FENREVO.CommonLibraries.Database.Models;
using System.ComponentModel.DataAnnotations.Schema;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Models.Entities
{
    /// <summary>
    /// Stores a token per function name, so each data source can keep bridator own last-modified marker.
    /// </summary>
    [Table("LastModifiedTokens")]
    public class LastModifiedTokensEntity : BaseEntity
    {
        public string FunctionName { get; set; }

        public string Token { get; set; }
    }
}
