namespace ResourcesFile
{
    using System.Globalization;
    using System.Resources;

    /// <summary>The application's texts, read from AppResources.resx.</summary>
    public class AppResources
    {
        private static readonly ResourceManager Manager = new ResourceManager("ResourcesFile.AppResources", typeof(AppResources).Assembly);

        private static string Get(string name) => Manager.GetString(name, CultureInfo.CurrentUICulture);

        public static string MessageGuardadoInforme => Get("MessageGuardadoInforme");
        public static string MessageImagenObligatoria => Get("MessageImagenObligatoria");
        public static string TituloHabilidadesGerenciales => Get("TituloHabilidadesGerenciales");
        public static string EstructuraImagen => Get("EstructuraImagen");
    }
}
