namespace CertificateManager
{
    /// <summary>
    /// Carries only a commissioning state, and neither value it can hold stands for success.
    /// </summary>
    public class CommissionResult
    {
        /// <summary>
        /// Initializes an instance of <see cref="CommissionResult"/>.
        /// </summary>
        /// <param name="state">State of the signing.</param>
        public CommissionResult(eCommissionState state)
        {
            ResultState = state;
        }

        /// <summary>
        /// Result state.
        /// </summary>
        public eCommissionState ResultState { get; set; }


        /// <summary>
        /// Commissioning Result States
        /// </summary>
        public enum eCommissionState
        {
            /// <summary>
            /// FAILED is 0, the default for this enum, though the constructor always sets the state
            /// passed in.
            /// </summary>
            FAILED=0,
            COULD_NOT_CONNECT=1
        }
        
    }
}
