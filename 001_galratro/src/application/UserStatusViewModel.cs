/*
 * An empty class with only a parameterless constructor and no state.
 */
using galratro.domain;

namespace galratro.application
{
    public class UserStatusViewModel
    {

        public UserStatusViewModel()
        {

        }



    }
}
