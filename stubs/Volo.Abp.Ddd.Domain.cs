// Stand-in for the ABP package Volo.Abp.Ddd.Domain, which no registry here serves: the module,
// the entity base classes and the repository interfaces that this module's code calls.
using System.Linq.Expressions;
using Volo.Abp.Guids;
using Volo.Abp.Modularity;

namespace Volo.Abp.Domain
{
    public class AbpDddDomainModule : AbpModule
    {
    }
}

namespace Volo.Abp.Domain.Entities
{
    public abstract class Entity
    {
        public abstract object?[] GetKeys();
    }

    public abstract class Entity<TKey> : Entity
    {
        public virtual TKey Id { get; protected set; } = default!;

        protected Entity()
        {
        }

        protected Entity(TKey id)
        {
            Id = id;
        }

        public override object?[] GetKeys()
        {
            return [Id];
        }
    }

    public class EntityNotFoundException(Type entityType, object? id = null)
        : AbpException($"There is no such an entity. Entity type: {entityType.FullName}, id: {id}");
}

namespace Volo.Abp.Domain.Entities.Auditing
{
    public abstract class FullAuditedAggregateRoot : Entity, ISoftDelete
    {
        public virtual DateTime CreationTime { get; protected set; }

        public virtual Guid? CreatorId { get; protected set; }

        public virtual bool IsDeleted { get; set; }
    }

    /// <summary>
    /// Holds only creation time, creator and the soft-delete flag in this stub; ABP's
    /// FullAuditedAggregateRoot also carries modification and deletion audit properties, extra
    /// properties and a concurrency stamp.
    /// </summary>
    public abstract class FullAuditedAggregateRoot<TKey> : Entity<TKey>, ISoftDelete
    {
        public virtual DateTime CreationTime { get; protected set; }

        public virtual Guid? CreatorId { get; protected set; }

        public virtual bool IsDeleted { get; set; }

        protected FullAuditedAggregateRoot()
        {
        }

        protected FullAuditedAggregateRoot(TKey id) : base(id)
        {
        }
    }
}

namespace Volo.Abp.Domain.Repositories
{
    using Volo.Abp.Domain.Entities;

    public interface IRepository<TEntity> where TEntity : Entity
    {
        Task<TEntity?> FirstOrDefaultAsync(Expression<Func<TEntity, bool>> predicate, CancellationToken cancellationToken = default);

        Task<TEntity> GetAsync(Expression<Func<TEntity, bool>> predicate, bool includeDetails = true, CancellationToken cancellationToken = default);

        Task<List<TEntity>> GetListAsync(bool includeDetails = false, CancellationToken cancellationToken = default);

        Task<List<TEntity>> GetListAsync(Expression<Func<TEntity, bool>> predicate, bool includeDetails = false, CancellationToken cancellationToken = default);

        Task<long> GetCountAsync(CancellationToken cancellationToken = default);

        Task<TEntity> InsertAsync(TEntity entity, bool autoSave = false, CancellationToken cancellationToken = default);

        Task<TEntity> UpdateAsync(TEntity entity, bool autoSave = false, CancellationToken cancellationToken = default);

        Task UpdateManyAsync(IEnumerable<TEntity> entities, bool autoSave = false, CancellationToken cancellationToken = default);
    }

    public interface IRepository<TEntity, TKey> : IRepository<TEntity> where TEntity : Entity<TKey>
    {
        Task<TEntity> GetAsync(TKey id, bool includeDetails = true, CancellationToken cancellationToken = default);
    }
}

namespace Volo.Abp.Domain.Services
{
    using Volo.Abp.DependencyInjection;

    public abstract class DomainService : ITransientDependency
    {
        /// <summary>
        /// This stub always gives SimpleGuidGenerator.Instance, whereas ABP's DomainService
        /// resolves IGuidGenerator from the service provider.
        /// </summary>
        protected IGuidGenerator GuidGenerator => SimpleGuidGenerator.Instance;
    }
}
