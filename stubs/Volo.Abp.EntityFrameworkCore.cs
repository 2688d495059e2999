// Stand-in for the ABP package Volo.Abp.EntityFrameworkCore, which no registry here serves. It
// hands on to EF Core: the soft-delete and tenant query filters, the values ABP sets on insert,
// and repositories that save at once, as ABP's do outside a unit of work.
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.Data;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.MultiTenancy;
using Volo.Abp.Users;

namespace Volo.Abp.EntityFrameworkCore
{
    public abstract class AbpDbContext<TDbContext>(DbContextOptions<TDbContext> options) : DbContext(options)
        where TDbContext : DbContext
    {
        /// <summary>
        /// This stub creates these with new, unlike ABP's AbpDbContext, which takes IDataFilter and
        /// ICurrentTenant from the service provider.
        /// </summary>
        private readonly IDataFilter _dataFilter = new DataFilter();
        private readonly ICurrentTenant _currentTenant = new CurrentTenant();

        protected bool IsSoftDeleteFilterEnabled => _dataFilter.IsEnabled<ISoftDelete>();

        protected bool IsMultiTenantFilterEnabled => _dataFilter.IsEnabled<IMultiTenant>();

        protected Guid? CurrentTenantId => _currentTenant.Id;

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);
            foreach (var entityType in modelBuilder.Model.GetEntityTypes().ToList())
            {
                typeof(AbpDbContext<TDbContext>).GetMethod(nameof(ConfigureFilters), System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)!
                    .MakeGenericMethod(entityType.ClrType)
                    .Invoke(this, [modelBuilder]);
            }
        }

        private void ConfigureFilters<TEntity>(ModelBuilder modelBuilder) where TEntity : class
        {
            if (typeof(ISoftDelete).IsAssignableFrom(typeof(TEntity)))
            {
                Expression<Func<TEntity, bool>> softDelete = e => !IsSoftDeleteFilterEnabled || !EF.Property<bool>(e, nameof(ISoftDelete.IsDeleted));
                modelBuilder.Entity<TEntity>().HasQueryFilter(nameof(ISoftDelete), softDelete);
            }

            if (typeof(IMultiTenant).IsAssignableFrom(typeof(TEntity)))
            {
                Expression<Func<TEntity, bool>> multiTenant = e => !IsMultiTenantFilterEnabled || EF.Property<Guid?>(e, nameof(IMultiTenant.TenantId)) == CurrentTenantId;
                modelBuilder.Entity<TEntity>().HasQueryFilter(nameof(IMultiTenant), multiTenant);
            }
        }

        public override Task<int> SaveChangesAsync(bool acceptAllChangesOnSuccess, CancellationToken cancellationToken = default)
        {
            // Only added entries are handled here; ABP's AbpDbContext also sets modification
            // values on changed entries and turns deletes of soft-delete entities into IsDeleted
            // updates.
            foreach (var entry in ChangeTracker.Entries().Where(entry => entry.State == EntityState.Added))
            {
                if (entry.Entity is IMultiTenant { TenantId: null } && _currentTenant.Id.HasValue)
                {
                    entry.Property(nameof(IMultiTenant.TenantId)).CurrentValue = _currentTenant.Id;
                }

                // Only these two base types get creation values in this stub, so an entity built
                // on FullAuditedAggregateRoot<int> gets none; ABP decides by the IHasCreationTime
                // and IMayHaveCreator interfaces instead.
                if (entry.Entity is FullAuditedAggregateRoot or FullAuditedAggregateRoot<Guid>)
                {
                    entry.Property(nameof(FullAuditedAggregateRoot.CreationTime)).CurrentValue = DateTime.Now;
                    entry.Property(nameof(FullAuditedAggregateRoot.CreatorId)).CurrentValue = CurrentUser.Id;
                }
            }

            return base.SaveChangesAsync(acceptAllChangesOnSuccess, cancellationToken);
        }
    }
}

namespace Volo.Abp.Domain.Repositories.EntityFrameworkCore
{
    public class EfCoreRepository<TDbContext, TEntity>(TDbContext dbContext) : IRepository<TEntity>
        where TDbContext : DbContext
        where TEntity : Entity
    {
        protected TDbContext DbContext { get; } = dbContext;

        protected DbSet<TEntity> DbSet => DbContext.Set<TEntity>();

        public virtual Task<TEntity?> FirstOrDefaultAsync(Expression<Func<TEntity, bool>> predicate, CancellationToken cancellationToken = default)
        {
            return DbSet.FirstOrDefaultAsync(predicate, cancellationToken);
        }

        public virtual async Task<TEntity> GetAsync(Expression<Func<TEntity, bool>> predicate, bool includeDetails = true, CancellationToken cancellationToken = default)
        {
            return await FirstOrDefaultAsync(predicate, cancellationToken) ?? throw new EntityNotFoundException(typeof(TEntity));
        }

        public virtual Task<List<TEntity>> GetListAsync(bool includeDetails = false, CancellationToken cancellationToken = default)
        {
            return DbSet.ToListAsync(cancellationToken);
        }

        public virtual Task<List<TEntity>> GetListAsync(Expression<Func<TEntity, bool>> predicate, bool includeDetails = false, CancellationToken cancellationToken = default)
        {
            return DbSet.Where(predicate).ToListAsync(cancellationToken);
        }

        public virtual Task<long> GetCountAsync(CancellationToken cancellationToken = default)
        {
            return DbSet.LongCountAsync(cancellationToken);
        }

        public virtual async Task<TEntity> InsertAsync(TEntity entity, bool autoSave = false, CancellationToken cancellationToken = default)
        {
            var entry = await DbSet.AddAsync(entity, cancellationToken);
            await DbContext.SaveChangesAsync(cancellationToken);
            return entry.Entity;
        }

        public virtual async Task<TEntity> UpdateAsync(TEntity entity, bool autoSave = false, CancellationToken cancellationToken = default)
        {
            DbSet.Update(entity);
            await DbContext.SaveChangesAsync(cancellationToken);
            return entity;
        }

        public virtual async Task UpdateManyAsync(IEnumerable<TEntity> entities, bool autoSave = false, CancellationToken cancellationToken = default)
        {
            DbSet.UpdateRange(entities);
            await DbContext.SaveChangesAsync(cancellationToken);
        }
    }

    public class EfCoreRepository<TDbContext, TEntity, TKey>(TDbContext dbContext)
        : EfCoreRepository<TDbContext, TEntity>(dbContext), IRepository<TEntity, TKey>
        where TDbContext : DbContext
        where TEntity : Entity<TKey>
    {
        public virtual async Task<TEntity> GetAsync(TKey id, bool includeDetails = true, CancellationToken cancellationToken = default)
        {
            var entity = Expression.Parameter(typeof(TEntity));
            var idEquals = Expression.Lambda<Func<TEntity, bool>>(
                Expression.Equal(Expression.Property(entity, nameof(Entity<TKey>.Id)), Expression.Constant(id, typeof(TKey))), entity);
            return await FirstOrDefaultAsync(idEquals, cancellationToken) ?? throw new EntityNotFoundException(typeof(TEntity), id);
        }
    }
}
