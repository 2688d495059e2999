/*
 * Gives the module configuration its typed form and holds the module enums. A ModuleConfig holds
 * top-level navigation entries, and each entry holds its own list of child entries, so a menu tree
 * of any depth fits in one object. ModuleStatus and ModuleType each define a single value.
 */
using QuaviNia.XTime.Enum;

namespace QuaviNia.XTime.Module.Dtos
{
    /// <summary>
    /// 模块配置
    /// </summary>
    public class ModuleConfig
    {
        /// <summary>
        /// Starts as an empty list, so a config whose JSON lacks this key still has a list to
        /// iterate; an explicit JSON null would replace it with null.
        /// </summary>
        public List<ModuleConfigNavigationsDto> Navigations { get; set; } = [];
    }

    /// <summary>
    /// 模块配置中的导航
    /// </summary>
    public class ModuleConfigNavigationsDto
    {
        /// <summary>
        /// default! leaves these strings null until they are assigned or read from JSON; the ! only
        /// silences the nullable warning.
        /// </summary>
        public string Title { get; set; } = default!;

        public string Code { get; set; } = default!;

        public string ICO { get; set; } = default!;

        public string Url { get; set; } = default!;

        public string Parameter { get; set; } = default!;

        public string Permission { get; set; } = default!;

        public string PageFilePath { get; set; } = default!;

        /// <summary>
        /// Without a value it stays at 0, which is DefaultTarget.
        /// </summary>
        public TargetType TargetType { get; set; }

        public bool IsShow { get; set; }

        public bool IsRecommend { get; set; }

        public bool CacheAble { get; set; }

        public string Highlight { get; set; } = default!;

        public string Redirect { get; set; } = default!;

        public string Meta { get; set; } = default!;

        /// <summary>
        /// A plain integer that controls ordering within one level; when sorted descending, as
        /// Program sorts Navigations, the higher values come first.
        /// </summary>
        public int Sort { get; set; }

        /// <summary>
        /// Children nest the same type recursively, so a child can have its own ChildNavigations to
        /// any depth.
        /// </summary>
        public List<ModuleConfigNavigationsDto> ChildNavigations { get; set; } = [];
    }
}

namespace QuaviNia.XTime.Module.Enum.Module.Modules
{
    /// <summary>
    /// 模块状态
    /// </summary>
    public enum ModuleStatus
    {
        Enable = 0
    }

    /// <summary>
    /// 模块类型
    /// </summary>
    public enum ModuleType
    {
        Internal = 0
    }
}
