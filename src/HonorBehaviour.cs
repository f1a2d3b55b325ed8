using UnityEngine;
using System.Collections;

public class HonorBehaviour : ShareDialogueI {

    public GameObject _honorElement;
    public UIButton _leftButton;
    public UIButton _rightButton;
    public GameObject _explosionParticles;
    public GameObject _overlay;

    StatisticsElement _statsElem;

    Awards _awards;

    int _currentPage;
    int _numPages;

    public SpriteText _backButtonText;

    ArrayList _currentElements;

    private HonorShareDataBehaviour _honorsharebeh;

	// Use this for initialization
	void Start () 
    {
        _currentPage = 0;
        _awards = new Awards();
        _currentElements = new ArrayList();
        int numItems = _awards._awardList.Count;
        _numPages = (int)(numItems / 6f);
        _leftButton.Hide(true);
        RenderHonorPage(_currentPage);

        _backButtonText.Text  = Language.Get("Back");

        _honorsharebeh = this.GetComponent<HonorShareDataBehaviour>();
	}

    void RenderHonorPage(int page)
    {
        FadeOutElements();
        for (int column = 0; column < 2; column++)
        {
            for (int row = 0; row < 3; row++)
                PlaceHonorElement(page, row, column);
        }
    }

    protected void FadeOutElements()
    {
        foreach (GameObject gobj in _currentElements)
        {
            Destroy(gobj);
        }
        _currentElements.Clear();
    }

    /// <summary>
    /// Called to place a new Headline, Text and animation, row is 0 to 2, column is 0 or 1, page >= 0
    /// </summary>
    /// <param name="page">Pagenumber, for when the player has more honor elements than fit on the screen</param>
    /// <param name="row">Row where the new element gets placed on</param>
    /// <param name="column">Column where the new element gets placed on</param>
    private void PlaceHonorElement(int page, int row, int column)
    {
        float x = (column == 0) ? -6.2f : 6.2f;
        float y = 4.5f;
        if (row == 1)
            y = 0f;
        else
            if (row == 2)
                y = -4.5f;
        Award award = new Award();

        if (_awards._awardList.Count > page * 6 + row + column * 3)
        {
            award = (Award)_awards._awardList[page * 6 + row + column * 3];

            GameObject go = Instantiate(_honorElement, new Vector3(x, y, -0.1f), Quaternion.identity) as GameObject;
            _currentElements.Add(go);
            SpriteText headline = go.transform.GetChild(1).GetComponent<SpriteText>();
            SpriteText description = go.transform.GetChild(0).GetComponent<SpriteText>();
            SpriteText achieved = go.transform.GetChild(2).GetComponent<SpriteText>();

            headline.Text = award._headline;
            description.Text = award._description;

            //check if achievement has already been fulfilled
            if (award._success)
            {
                achieved.Text = Language.Get("Achieved!");
                GameObject particle = Instantiate(_explosionParticles, new Vector3(x - 4f, y, -8.2f - row), Quaternion.identity) as GameObject;
                _currentElements.Add(particle);
            }
            else
            {
                achieved.Text = "";
                GameObject overlay = Instantiate(_overlay, new Vector3(x, y, -0.5f), Quaternion.identity) as GameObject;
                _currentElements.Add(overlay);
            }
        }
    }

    /// <summary>
    /// Fills the headline, description and achieved texts of an honor element
    /// </summary>
    /// <param name="honorElement">Honor element whose texts are set</param>
    /// <param name="award">Award whose headline and description appear on the honor element</param>
    /// <param name="x">X position of the honor element (not used)</param>
    /// <param name="y">Y position of the honor element (not used)</param>
    public static void FillStatisticsElement(GameObject honorElement, Award award, int x, int y)
    {
        SpriteText headline = honorElement.transform.GetChild(1).GetComponent<SpriteText>();
        SpriteText description = honorElement.transform.GetChild(0).GetComponent<SpriteText>();
        SpriteText achieved = honorElement.transform.GetChild(2).GetComponent<SpriteText>();
        headline.Text = award._headline;
        description.Text = award._description;
        achieved.Text = Language.Get("Achieved!");
    }

    public void OnBackClick()
    {
        LoadingIndicatorHelper.ShowIndicator("", "Loading...");
        Application.LoadLevel("MainMenuScene");
    }

    public void OnRightClick()
    {
        _currentPage = Mathf.Min(_numPages, _currentPage +=1);
        RenderHonorPage(_currentPage);
        _leftButton.Hide(false);
        if (_currentPage >= _numPages)
            _rightButton.Hide(true);
    }

    public void OnLeftClick()
    {
        _currentPage = Mathf.Max(0, _currentPage -=1);
        RenderHonorPage(_currentPage);
        _rightButton.Hide(false);
        if (_currentPage <= 0)
            _leftButton.Hide(true);
    }

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            LoadingIndicatorHelper.ShowIndicator("", "Loading...");

            Application.LoadLevel("MainMenuScene");
        }
    }



    public override void GetFields(ShareViaShareDialogue shareDia)
    {
        _honorsharebeh.GetFields(shareDia);
    }

    public void ShowAchievements()
    {
        GPGLevelBehaviour.ShowAchievements();
    }

    public void ShowLeaderboards()
    {
        GPGLevelBehaviour.ShowLeaderboards();
    }
}
