/*
 * Base for entities, giving each one a long Id that the Key attribute marks as the primary key.
 */
using System.ComponentModel.DataAnnotations;

namespace BRIDATOR.FENREVO.CommonLibraries.Database.Models
{
    public abstract class BaseEntity
    {
        #region Fields, Properties

        [Key]
        public long Id { get; set; }

        #endregion

        #region Events

        #endregion

        #region Constructors

        #endregion

        #region Finalizers

        #endregion

        #region Methods

        #endregion
    }
}
