# Stand-in for the game's online server: answers the SOAP 1.1 calls of the HighscoreWS and
# CampaignWS clients on 127.0.0.1, keeping scores, players and submitted campaigns in memory.
# Usage: python3 server.py PORT CAMPAIGNS_FOLDER   (the folder's *.xml campaign files are known)
import base64, collections, glob, hashlib, html, http.server, re, sys, datetime
import xml.etree.ElementTree as ET

campaigns = {}  # name -> [version, xml data]
scores = {}     # campaign name -> [(player, score, date)], best first
players = {}    # player name -> password, set by the player's first submission

for path in glob.glob(sys.argv[2] + '/*.xml'):
	data = open(path, 'rb').read()
	fields = {e.tag: e.text for e in ET.fromstring(data)}
	campaigns[fields['Name']] = [int(fields['CampaignVersion']), data]

def check(a):
	# a version newer than the server's is one it does not know
	known = campaigns.get(a['campaignName'])
	if known is None or int(a['campaignVersion']) > known[0]:
		return 'UnknownCampaign'
	return 'OldVersion' if int(a['campaignVersion']) < known[0] else 'OK'

def login(a, name, password):
	return players.setdefault(a[name], a[password]) == a[password]

def GetHighscores(a, body):
	code = check(a)
	rows = '' if code != 'OK' else ''.join('<HighscoreEntry><PlayerName>%s</PlayerName><Score>%d</Score><SubmitDate>%s</SubmitDate></HighscoreEntry>'
		% (html.escape(p), s, d) for p, s, d in scores.get(a['campaignName'], []))
	return '<GetHighscoresResult>%s</GetHighscoresResult><entries>%s</entries>' % (code, rows)

def SubmitHighscore(a, body):
	code = check(a)
	if code == 'OK' and not login(a, 'playerName', 'playerPassword'):
		code = 'WrongPassword'
	if code == 'OK':
		row = (a['playerName'], int(a['score']), datetime.datetime.now().replace(microsecond=0).isoformat())
		scores[a['campaignName']] = sorted(scores.get(a['campaignName'], []) + [row], key=lambda r: -r[1])
	return '<SubmitHighscoreResult>%s</SubmitHighscoreResult>' % code

def GetCampaignListOnServer(a, body):
	return '<GetCampaignListOnServerResult>%s</GetCampaignListOnServerResult>' % ''.join(
		'<CampaignEntry><CampaignName>%s</CampaignName><CampaignVersion>%d</CampaignVersion></CampaignEntry>'
		% (html.escape(n), v[0]) for n, v in campaigns.items())

def GetCampaignData(a, body):
	known = campaigns.get(a['campaignName'])
	if known is None or known[0] != int(a['campaignVerson']):
		return ''
	return '<GetCampaignDataResult>%s</GetCampaignDataResult>' % base64.b64encode(known[1]).decode()

def SubmitCampaign(a, body):
	data = base64.b64decode(a['XmlData'])
	known = campaigns.get(a['campaignName'])
	if hashlib.md5(data).digest() != base64.b64decode(a['MD5Hash']):
		code = 'CorruptData'
	elif not login(a, 'userName', 'userPassword'):
		code = 'WrongPassword'
	elif known is not None and int(a['campaignVersion']) <= known[0]:
		code = 'OldVersion'
	else:
		code = 'OK'
		campaigns[a['campaignName']] = [int(a['campaignVersion']), data]
	# LevelNames is a ref parameter: it goes back as it came
	levels = re.search(r'<LevelNames>.*</LevelNames>|<LevelNames */>', body, re.S)
	return '<SubmitCampaignResult>%s</SubmitCampaignResult>%s' % (code, levels.group(0) if levels else '')

methods = {f.__name__: f for f in (GetHighscores, SubmitHighscore, GetCampaignListOnServer, GetCampaignData, SubmitCampaign)}

class Handler(http.server.BaseHTTPRequestHandler):
	protocol_version = 'HTTP/1.1'

	def do_POST(self):
		body = self.rfile.read(int(self.headers['Content-Length'])).decode('utf-8')
		call = ET.fromstring(body).find('{http://schemas.xmlsoap.org/soap/envelope/}Body')[0]
		name = call.tag.split('}')[1]
		# an absent element (a null string) reads as empty
		args = collections.defaultdict(str, {e.tag.split('}')[1]: e.text or '' for e in call})
		answer = ('<?xml version="1.0" encoding="utf-8"?><soap:Envelope xmlns:soap="http://schemas.xmlsoap.org/soap/envelope/"'
			' xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance" xmlns:xsd="http://www.w3.org/2001/XMLSchema"><soap:Body>'
			'<%sResponse xmlns="http://games.example/Arkanoid/">%s</%sResponse></soap:Body></soap:Envelope>'
			% (name, methods[name](args, body), name)).encode('utf-8')
		self.send_response(200)
		self.send_header('Content-Type', 'text/xml; charset=utf-8')
		self.send_header('Content-Length', str(len(answer)))
		self.end_headers()
		self.wfile.write(answer)

http.server.ThreadingHTTPServer(('127.0.0.1', int(sys.argv[1])), Handler).serve_forever()
