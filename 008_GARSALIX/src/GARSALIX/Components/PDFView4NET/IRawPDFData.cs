namespace GARSALIX.Components.PDFView4NET
{
		/// <summary>
    /// Provides access to raw data of a PDF dictionary.
		/// </summary>
		public interface IRawPDFData
		{
        #region Methods (1) 

        // Public Methods (1) 

        string GetRawValue(
            string key
            );

        #endregion Methods 
	}
}
