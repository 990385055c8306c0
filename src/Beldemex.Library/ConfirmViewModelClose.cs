/*
 * Decides whether a view model may close: one not implementing IConfirmClose may always close,
 * while one reporting not closable gets a single asynchronous chance to update IsClosable before
 * the answer is taken.
 */
using System.Threading.Tasks;

namespace Beldemex.Library
{
    public class ConfirmViewModelClose
    {
        public async Task<bool> Close(SimplifyViewModel viewModel)
        {
            bool isClosable = true;

            if (viewModel is IConfirmClose)
            {
                IConfirmClose closingViewModel = viewModel as IConfirmClose;

                if (!closingViewModel.IsClosable)
                {
                    await closingViewModel.UpdateIsClosableAsync();

                    if (!closingViewModel.IsClosable)
                    {
                        isClosable = false;
                    }
                }
            }

            return isClosable;
        }
    }
}
