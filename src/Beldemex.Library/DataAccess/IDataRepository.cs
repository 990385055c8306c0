/*
 * Declares asynchronous create, get, get-all, update and delete over entities keyed by
 * TIdentifier, and a second form keyed by int. Delete returns a bool, and the other methods return
 * entities.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Beldemex.Library.DataAccess
{
    public interface IDataRepository<TEntity, TIdentifier>
    {
        Task<bool> Delete(TIdentifier id);
        Task<TEntity> Create(TEntity entity);
        Task<TEntity> Get(TIdentifier id);
        Task<IEnumerable<TEntity>> GetAll();
        Task<TEntity> Update(TIdentifier id, TEntity entity);
    }

    /// <summary>
    /// The repository form keyed by an integer id.
    /// </summary>
    public interface IDataRepository<TEntity> : IDataRepository<TEntity, int>
    {
    }
}
