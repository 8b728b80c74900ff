// Stand-in for Unity's UnityEngine.SceneManagement.Scene: the loaded scene, known by its name.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        private string m_Name;

        internal Scene(string name)
        {
            m_Name = name;
        }

        public string name
        {
            get { return m_Name; }
        }
    }
}
