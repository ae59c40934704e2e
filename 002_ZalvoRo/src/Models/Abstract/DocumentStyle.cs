using ZalvoRo.Models.Enums;

namespace ZalvoRo.Models.Abstract
{
    public abstract class DocumentStyle
    {
        public string? StyleId { get; set; }

        /// <summary>
        /// Set the no changed status to updated
        /// </summary>
        protected void SetNoChangeStatusAsUpdated()
        {
            // Only NoChange becomes Updated; a New style stays New.
            if (Status == ElementStatus.NoChange)
                Status = ElementStatus.Updated;
        }

        public ElementStatus Status = ElementStatus.New;
    }
}
