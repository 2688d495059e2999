global using JetBrains.Annotations;
global using System.ComponentModel.DataAnnotations;
global using Volo.Abp.Domain.Services;
global using QuaviNia.XTime.Site.Exceptions;
