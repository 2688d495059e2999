namespace QuaviNia.XTime.Site.Site
{
    using System.ComponentModel.DataAnnotations;
    using System;
    using Volo.Abp.Domain.Entities;
    using Volo.Abp.MultiTenancy;

    /// <summary>
    /// 品牌品类关联。
    /// </summary>
    public class BrandCategories : Entity, IMultiTenant
    {
        /// <summary>
        /// 租赁 id。
        /// </summary>
        public Guid? TenantId { get; set; }
        /// <summary>
        /// 品牌id
        /// </summary>
        [Required(ErrorMessage = "{0}不能为空。")]
        public Guid BrandId { get; set; }
        /// <summary>
        /// 品类id
        /// </summary>
        [Required(ErrorMessage = "{0}不能为空。")]
        public Guid CategoryId { get; internal set; }

        /// <summary>
        /// 获取主键。
        /// </summary>
        /// <returns></returns>
        public override object[] GetKeys()
        {
            // The key is composite, so one brand can be linked to a category only once per table.
            // There is no separate Id, and both ids together identify the row.
            return new object[] { BrandId, CategoryId };
        }
        /// <summary>
        /// 构造函数。保留以兼容序列化。
        /// </summary>
        protected BrandCategories()
        {

        }
        /// <summary>
        /// 构造函数。
        /// </summary>
        /// <param name="brandId"></param>
        /// <param name="categoryId"></param>
        public BrandCategories(Guid brandId, Guid categoryId)
        {
            BrandId = brandId;
            // CategoryId has an internal setter, so code outside this assembly can set it only
            // through this constructor.
            CategoryId = categoryId;
        }
    }
}
